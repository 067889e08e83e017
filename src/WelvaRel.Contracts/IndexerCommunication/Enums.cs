namespace WelvaRel.IndexerCommunication
{
    /// <summary>
    /// The controller variables the engine keeps a tag for, one member per variable. The engine
    /// creates a tag for every member from OutputControl through AxisHasBeenHomed.
    /// </summary>
    public enum Tags
    {
        OutputControl,
        // Heartbeat
        HeartbeatStatus,
        HeartbeatCommand,
        // Motor test
        ServoOnCmd,
        IsServoOn,
        SrvOffCmd,
        PosTrackCmd,
        IsConnectControl,
        TestModeEnabled,
        JogForward,
        JogReverse,
        JogAcceleration,
        JogDeceleration,
        JogSpeed,
        CommandedPosition,
        Move,
        Abort,
        SetZero,
        SetExtZero,
        AlarmReset,
        // Sequence test
        SequenceStartCmd,
        SequencePauseCmd,
        SequenceResume,
        SequenceCancelCmd,
        SequenceAdvStepCmd,
        SequenceStartingStep,
        SequenceActiveStep,
        IsSequenceRunning,
        SeqIsPaused,
        SeqBeforeMove,
        SeqDuringMove,
        SeqAfterMove,
        RSV0,
        WriteBackStepNo1,
        BusyStepNo1,
        // Sequence table download
        ReadSeqTable,
        ReadSeqTableBusy,
        ReadSeqTableDone,
        ReadSeqTableError,
        ProgramHalt,
        IsProgramHalted,
        CpuRunning,
        // Positions
        CommandedPos,
        ActualPos,
        LatchedPos,
        // Flags 1 to 90 as bit masks
        Flags1_32,
        Flags33_64,
        Flags65_90,
        // Controller information
        HardwarePlatform,
        FirmwarePlatform,
        SoftwareVersionNumber,
        MACAddress1,
        MACAddress2,
        // Drive status
        IsMainPowerOn,
        NegHardwareOverTravel,
        PosHardwareOverTravel,
        IsHardWareBaseBlock,
        IsMotorBrake,
        AxisHasBeenHomed
    }

    /// <summary>
    /// The type a tag's value is held as; UInt is a 16 bit unsigned value.
    /// </summary>
    public enum TagTypes
    {
        Undefined,
        Boolean,
        Int16,
        UInt,
        UInt64,
        Double,
        String
    }

    public enum ConnectionStatuses
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting,
        Rebooting,
        Restoring,
        Transferring,
        Working,
        Idle,
        ArchiveAdd,
        Updating,
        DownloadingFiles,
        NotConnected,
        ConnectionRequested,
        ConnectionEstablished,
        CommunicationAcitve,
        TranmissionRequested,
        TransmissionEstablished,
        CheckCommunicationConnectionIntegrity,
        CheckCommunicationNotConnected,
        CheckCommunicationSynchronizing
    }

    public enum IpSettingTypes
    {
        IpAddress,
        SubnetMask,
        DefaultGateway
    }

    /// <summary>
    /// The Ethernet port a setting belongs to; Gateway for the default gateway, which belongs to
    /// no port.
    /// </summary>
    public enum IpSettingPorts
    {
        PortA,
        PortB,
        Gateway
    }

    public enum PingTestStatuses
    {
        NotTested,
        InProgress,
        Pass,
        Fail
    }

    public enum ServoStatuses
    {
        NotConnected,
        IdleOrRunning,
        Alarm,
        HardwareBaseBlock
    }

    public enum SequenceStepStates
    {
        None,
        Running,
        Paused,
        Stopped,
        Complete
    }

    public enum AxisTypes
    {
        Servo,
        ExternalEncoder
    }

    public enum AlarmTypes
    {
        Active,
        History
    }
}
