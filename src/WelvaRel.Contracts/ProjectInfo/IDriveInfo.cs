using GaltaLix.Threading;

namespace WelvaRel.ProjectInfo
{
    /// <summary>
    /// The drive of a project and its parameter list.
    /// </summary>
    public interface IDriveInfo
    {
        string ModelNumber { get; set; }
        VoltageTypes VoltageType { get; set; }
        bool IsLinear { get; set; }
        uint MinFirmwareVersion { get; set; }
        ThreadSafeObservableCollection<IDriveParameter> DriveParameters { get; }
    }

    /// <summary>
    /// One drive parameter: its number (Pn code), value and kind.
    /// </summary>
    public interface IDriveParameter
    {
        uint Parameter { get; set; }
        int Value { get; set; }
        DriveParameterTypes ParameterType { get; set; }
    }
}
