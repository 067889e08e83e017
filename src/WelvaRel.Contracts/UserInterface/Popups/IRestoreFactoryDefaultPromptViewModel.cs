using System;
using System.ComponentModel.Composition;

namespace WelvaRel.UserInterface.Popups
{
    /// <summary>
    /// Asks before the default archive is installed. PopupClosed reports true to restore, false to cancel; IRestoreDontShowPrompt reports the wish to skip it.
    /// </summary>
    [InheritedExport]
    public interface IRestoreFactoryDefaultPromptViewModel : IPopupViewModel
    {
        event EventHandler<Boolean> PopupClosed;
        event EventHandler<Boolean> IRestoreDontShowPrompt;
    }
}
