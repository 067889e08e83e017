namespace WelvaRel.ProjectInfo.StepInfo
{
    /// <summary>
    /// 0 to 4 are the codes of the sequence table file.
    /// </summary>
    public enum FlagStates
    {
        Off = 0,
        Low = 1,
        High = 2,
        Negated = 3,
        All = 4,
        OR,
        Rising,
        Falling,
        NoChange,
        Triggered,
        TriggeredFailed,
        NotTriggered,
        NotTriggeredFailed,
    }

    /// <summary>
    /// 1 to 7 are the codes of the sequence table file.
    /// </summary>
    public enum MoveTypes
    {
        NoMove = 1,
        Normal = 2,
        HomingVelocity = 3,
        HomingTorque = 4,
        Registration = 5,
        Incremental = 6,
        Jog = 7,
        MoveToTaughtTarget,
        BlendedMoveFirstMove,
        BlendedMoveSecondMove,
        GuidedMove,
        CalibrateZZeroPoint,
        CalibrateZZeroBlockRelease,
    }

    /// <summary>
    /// The codes of the sequence table file.
    /// </summary>
    public enum MoveDirections
    {
        AbsolutePosition = 0,
        ClockwisePosition = 1,
        CounterClockwisePosition = 2,
    }
}
