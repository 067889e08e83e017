using System.ComponentModel.Composition;

namespace WelvaRel.UserInterface
{
    /// <summary>
    /// The upload sub page of the connection page.
    /// </summary>
    [InheritedExport]
    public interface IUploadViewModel : ISubPageViewModel
    {
    }
}
