using System;
using System.ComponentModel.Composition;

namespace WelvaRel.UserInterface.Popups
{
    /// <summary>
    /// Asks before the drive parameters are sent. PopupClosed reports true to send, false to cancel; ISendDontShowPrompt reports the wish to skip it.
    /// </summary>
    [InheritedExport]
    public interface IServoPackPnBackUpPromptViewModel : IPopupViewModel
    {
        event EventHandler<Boolean> PopupClosed;
        event EventHandler<Boolean> ISendDontShowPrompt;
    }
}
