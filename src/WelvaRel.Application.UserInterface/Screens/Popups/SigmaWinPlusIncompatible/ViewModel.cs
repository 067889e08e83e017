/*
 * Exported popup view model with no members of its own; closing uses the inherited
 * ClosePopupCommand.
 */
using System.ComponentModel.Composition;

namespace WelvaRel.Application.UserInterface.Screens.Popups.SigmaWinPlusIncompatible
{
    [Export]
    public class ViewModel : PopupViewModel
    {
       
    }
}
