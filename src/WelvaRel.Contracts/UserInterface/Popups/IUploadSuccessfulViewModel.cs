using System.ComponentModel.Composition;

namespace WelvaRel.UserInterface.Popups
{
    /// <summary>
    /// Tells that an upload or import succeeded and offers to save the project.
    /// </summary>
    [InheritedExport]
    public interface IUploadSuccessfulViewModel : IPopupViewModel
    {
    }
}
