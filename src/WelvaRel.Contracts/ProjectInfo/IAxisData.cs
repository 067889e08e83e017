using WelvaRel.ProjectInfo.AxisInfo;

namespace WelvaRel.ProjectInfo
{
    /// <summary>
    /// The axis settings of a project.
    /// </summary>
    public interface IAxisData
    {
        IConfigFlag ConfigFlag { get; set; }
        IEthernetSettingData EthernetSettings { get; }
        IUnitData Units { get; }
        IOptionData Options { get; }
        IExternalEncoderData ExternalEncoder { get; }
        string CurrentFirmwareVersion { get; set; }
    }

    /// <summary>
    /// Controller, voltage, communication and motion type of the axis.
    /// </summary>
    public interface IConfigFlag
    {
        ControllerTypes ControllerType { get; set; }
        VoltageTypes VoltageType { get; set; }
        CommunicationTypes CommunicationType { get; set; }
        LoadTypes MotionType { get; set; }
    }
}
