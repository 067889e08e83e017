namespace WelvaRel.ProjectInfo.AxisInfo
{
    public enum LoadTypes
    {
        Rotary,
        Linear,
        NONLINEAR,
        Transmission,
        ContinuousStops,
        SoftLimits,
        PermanentMagnetAcMotor,
    }

    public enum DistanceUnits
    {
        NOUNIT,
        MICROMETER,
        MILLIMETER,
        cm,
        Meter,
        INCH,
        FOOT,
        FractionalTurns,
        DEGREE,
        MINUTE,
        ARCSEC,
        RADIAN,
        MILLIRADIAN,
        MICRORADIAN,
        NANORADIAN,
    }

    /// <summary>
    /// Written into Pn000 (0 normal, 1 reverse rotation).
    /// </summary>
    public enum MotorDirections
    {
        Normal = 0,
        Reverse = 1,
    }

    /// <summary>
    /// Encoder counts per revolution; the engine divides by the value.
    /// </summary>
    public enum SerialResolutionTypes
    {
        EIGHTBIT = 256,
        NINEBIT = 512,
        TENBIT = 1024,
        ELEVENBIT = 2048,
        TWELVEBIT = 4096,
        THIRTEENBIT = 8192,
        Sixteen = 65536,
        Bits20 = 1048576,
    }

    public enum EncoderPulseTrainTypes
    {
        Quadrature1,
        Quadrature2,
        Quadrature4,
        PulseDirX1,
        PulseDirX2,
        AddSubtractX1,
        AddSubtractX2,
        SSI,
    }

    public enum InputPowerPhases
    {
        SinglePhaseAC,
        ThreePhaseAC,
    }

    /// <summary>
    /// Tuning-less rigidity level, the second digit of Pn170.
    /// </summary>
    public enum TuninglessRigidityLevels
    {
        Level_0,
        Level_1,
        Level_2,
        Level_3,
        Level_4,
        Level_5,
        Level_6,
        Level_7,
    }

    /// <summary>
    /// Tuning-less load level, the first digit of Pn170.
    /// </summary>
    public enum LoadLevels
    {
        Light,
        Medium,
        Heavy,
    }

    public enum SpecificationTypes
    {
        STD,
        High,
        ExPower,
    }
}
