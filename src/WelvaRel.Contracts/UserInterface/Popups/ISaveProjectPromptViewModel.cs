using System;
using System.ComponentModel.Composition;

namespace WelvaRel.UserInterface.Popups
{
    /// <summary>
    /// Asks to save the open project. PopupClosed reports true to go on, false to cancel.
    /// </summary>
    [InheritedExport]
    public interface ISaveProjectPromptViewModel : IPopupViewModel
    {
        event EventHandler<Boolean> PopupClosed;
    }
}
