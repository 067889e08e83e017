namespace WelvaRel.ProjectInfo
{
    public enum ControllerTypes
    {
        Indexer,
        Sigma5,
        Sigma7,
        EP,
        EtherCAT,
        iPOS,
    }

    public enum CommunicationTypes
    {
        Network,
        EtherCatThreeAxis,
        ECAT,
        EtherNetIp,
        MechatrolinkIII,
        PN,
        USB,
    }

    /// <summary>
    /// Low_Voltage is a 100 V or 200 V drive, Volt400 a 400 V drive.
    /// </summary>
    public enum VoltageTypes
    {
        Low_Voltage,
        Volt400,
    }

    public enum DriveParameterTypes
    {
        Uint16,
        Uint32,
        DriveSetting,
        PulseRatio,
        XV,
    }
}
