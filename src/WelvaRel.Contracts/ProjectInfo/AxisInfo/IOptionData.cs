/*
 * Groups an axis's option settings. Four sub-objects hold the limits, encoder, tuning and S-curve
 * settings. They have getters only, so callers change them through their own setters rather than
 * replace them. Power, regeneration, dynamic brake and input phase are flat values beside them.
 */
namespace WelvaRel.ProjectInfo.AxisInfo
{
    public interface IOptionData
    {
        ILimitData Limits { get; }
        IEncoderSettingData EncoderSettings { get; }
        ITuningData TuningSettings { get; }
        ISCurveData SCurveSettings { get; }
        int Power { get; set; }
        double PermissableRegenWattage { get; set; }
        double RegenResistance { get; set; }
        bool DynamicBrakeCircuitEnabled { get; set; }
        InputPowerPhases PowerPhase { get; set; }
    }

    public interface ILimitData
    {
        /// <summary>
        /// Torque limits and force limits each have their own enable flag and their own pair of
        /// forward and reverse values.
        /// </summary>
        bool UseTorqueLimits { get; set; }
        double ForwardTorqueLimit { get; set; }
        double ReverseTorqueLimit { get; set; }
        bool UseForceLimits { get; set; }
        double ForwardForceLimit { get; set; }
        double ReverseForceLimit { get; set; }
        double PositionCompletionWindow { get; set; }
        bool CheckForPositionError { get; set; }
        double MaximumPositionError { get; set; }
        bool UseHardwareOverTravels { get; set; }
    }

    public interface IEncoderSettingData
    {
        bool UseAbsoluteEncoderData { get; set; }
        bool UseAbsoluteAsSingleTurn { get; set; }
        int MultiTurnLimitSetting { get; set; }
        int BrakeDelaySetting { get; set; }
        MotorDirections MotorDirection { get; set; }
        /// <summary>
        /// Holds counts per revolution as the enum's numeric value. For example, Bits20 is 1048576,
        /// the same value that HardwareConfiguration starts EncoderResolution at.
        /// </summary>
        SerialResolutionTypes SerialResolution { get; set; }
        MotorDirections LinearScaleDirection { get; set; }
        bool MotorBrakeEnabled { get; set; }
        bool HallSensorsEnabled { get; set; }
    }

    public interface ITuningData
    {
        bool UseTuninglessMode { get; set; }
        bool UseVelocityFeedForward { get; set; }
        /// <summary>
        /// Together with LoadLevel, this fills Pn170. For example, Heavy (2) with Level_4 (4) gives
        /// the digits 2 and 4.
        /// </summary>
        TuninglessRigidityLevels TuninglessRigidityLevel { get; set; }
        LoadLevels LoadLevel { get; set; }
    }

    public interface ISCurveData
    {
        bool UseSCurveFilter { get; set; }
        double SCurveFilter { get; set; }
    }
}
