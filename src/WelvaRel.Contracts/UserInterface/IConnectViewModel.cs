using System.ComponentModel.Composition;

namespace WelvaRel.UserInterface
{
    /// <summary>
    /// The connect sub page of the connection page.
    /// </summary>
    [InheritedExport]
    public interface IConnectViewModel : ISubPageViewModel
    {
    }
}
