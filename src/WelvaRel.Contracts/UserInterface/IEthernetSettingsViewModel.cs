using System.ComponentModel.Composition;

namespace WelvaRel.UserInterface
{
    /// <summary>
    /// The Ethernet settings sub page of the configure page.
    /// </summary>
    [InheritedExport]
    public interface IEthernetSettingsViewModel : ISubPageViewModel
    {
    }
}
