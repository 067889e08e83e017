using System.ComponentModel.Composition;

namespace WelvaRel.UserInterface.Popups
{
    /// <summary>
    /// Tells that an opened project file was upgraded from OriginalVersion to UpdatedVersion.
    /// </summary>
    [InheritedExport]
    public interface IFileVersionUpgradeViewModel : IPopupViewModel
    {
        int OriginalVersion { get; set; }
        int UpdatedVersion { get; set; }
    }
}
