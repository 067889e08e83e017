using System.ComponentModel.Composition;

namespace WelvaRel.UserInterface.Popups
{
    /// <summary>
    /// Tells that the project file to open was not found.
    /// </summary>
    [InheritedExport]
    public interface IFileNotFoundViewModel : IPopupViewModel
    {
    }
}
