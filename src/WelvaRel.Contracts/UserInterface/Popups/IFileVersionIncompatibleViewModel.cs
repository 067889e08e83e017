using System.ComponentModel.Composition;

namespace WelvaRel.UserInterface.Popups
{
    /// <summary>
    /// Tells that a project file's version is newer than this program reads.
    /// </summary>
    [InheritedExport]
    public interface IFileVersionIncompatibleViewModel : IPopupViewModel
    {
        int FileVersion { get; set; }
    }
}
