using System;
using System.ComponentModel.Composition;

namespace WelvaRel.UserInterface.Popups
{
    /// <summary>
    /// Warns that the indexer's firmware does not match the default archive. PopupClosed reports
    /// true to restore anyway, false to cancel.
    /// </summary>
    [InheritedExport]
    public interface IFirmwareVersionMismatchViewModel : IPopupViewModel
    {
        event EventHandler<Boolean> PopupClosed;
    }
}
