using System;
using System.ComponentModel.Composition;

namespace WelvaRel.UserInterface.Popups
{
    /// <summary>
    /// Warns that a change will clear step data. OptionSelected reports true to go on, false to
    /// cancel.
    /// </summary>
    [InheritedExport]
    public interface IDataWarningPromptViewModel : IPopupViewModel
    {
        event EventHandler<bool> OptionSelected;
    }
}
