using System;
using System.ComponentModel.Composition;

namespace WelvaRel.UserInterface.Popups
{
    /// <summary>
    /// Asks before an archive is installed. PopupClosed reports true to install, false to cancel; IUpdateDontShowPrompt reports the wish to skip it.
    /// </summary>
    [InheritedExport]
    public interface IUpdateSoftwarePromptViewModel : IPopupViewModel
    {
        event EventHandler<Boolean> PopupClosed;
        event EventHandler<Boolean> IUpdateDontShowPrompt;
    }
}
