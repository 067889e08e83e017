using System.ComponentModel.Composition;

namespace WelvaRel.UserInterface
{
    /// <summary>
    /// The download sub page of the connection page.
    /// </summary>
    [InheritedExport]
    public interface IDownloadViewModel : ISubPageViewModel
    {
    }
}
