/*
 * Declares a project's content as a tree. The top level holds the name, file path, file version
 * and last address. Below it are properties, axis data, the sequence, the drive, test settings and
 * the flag list. Steps and flags live in ThreadSafeObservableCollection lists. Each step bundles
 * pre-move, move, post-move and branching parts with its number and comments.
 */
using GaltaLix.Threading;
using WelvaRel.ProjectInfo.StepInfo;

namespace WelvaRel.ProjectInfo
{
    /// <summary>
    /// The content of a project file.
    /// </summary>
    public interface IProjectData
    {
        /// <summary>
        /// Read-only here, while IProjectProperties carries a settable ProjectName of its own.
        /// </summary>
        string ProjectName { get; }
        string ProjectFile { get; set; }
        int FileVersion { get; set; }
        string LastConnectedIpAddress { get; set; }
        IProjectProperties Properties { get; }
        IAxisData AxisData { get; }
        ISequenceData SequenceData { get; }
        IDriveInfo Drive { get; set; }
        ITestSettings TestSettings { get; set; }
        ThreadSafeObservableCollection<IProjectFlag> FlagReference { get; set; }
    }

    public interface IProjectProperties
    {
        string Customer { get; set; }
        string Version { get; set; }
        string Notes { get; set; }
        string Engineer { get; set; }
        string ProjectName { get; set; }
    }

    public interface ITestSettings
    {
        double CommandedPosition { get; set; }
        double JogAcceleration { get; set; }
        double JogDeceleration { get; set; }
        double JogSpeed { get; set; }
        /// <summary>
        /// This is a short, while IStepData.StepNumber is an int, so only step numbers from -32768
        /// to 32767 fit here.
        /// </summary>
        short StartingStepNumber { get; set; }
    }

    public interface ISequenceData
    {
        ThreadSafeObservableCollection<IStepData> Steps { get; set; }
    }

    public interface IStepData
    {
        int StepNumber { get; set; }
        IPreMove PreMove { get; set; }
        IMove Move { get; set; }
        IPostMove PostMove { get; set; }
        IBranching Branching { get; set; }
        string Comments { get; set; }
    }
}
