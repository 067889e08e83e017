using System.ComponentModel;
using System.ComponentModel.Composition;
using GaltaLix.Threading;

namespace WelvaRel.ProjectInfo
{
    /// <summary>
    /// The open project and the recent project files.
    /// </summary>
    [InheritedExport]
    public interface IProject : INotifyPropertyChanged
    {
        bool RebootRequired { get; set; }
        IProjectData ActiveProject { get; }
        ThreadSafeObservableCollection<IRecentProjectInfo> RecentProjects { get; }
        void SetActiveProject(IProjectData project);
        void ModifyActiveProject(HardwareConfiguration config);
    }

    /// <summary>
    /// A recent project file and its position in the list (1 is the newest).
    /// </summary>
    public interface IRecentProjectInfo
    {
        int Position { get; set; }
        string FilePath { get; set; }
    }
}
