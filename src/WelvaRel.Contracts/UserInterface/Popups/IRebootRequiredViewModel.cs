using System.ComponentModel.Composition;

namespace WelvaRel.UserInterface.Popups
{
    /// <summary>
    /// Asks to reboot the indexer now or later.
    /// </summary>
    [InheritedExport]
    public interface IRebootRequiredViewModel : IPopupViewModel
    {
    }
}
