/*
 * Exported popup view model with no members beyond its constructor; it adds only the
 * IRebootNotAllowedViewModel contract to what PopupViewModel supplies.
 */
using System.ComponentModel.Composition;
using WelvaRel.Application.UserInterface;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Popups.RebootNotAllowed
{
    [Export]
    public class ViewModel : PopupViewModel, IRebootNotAllowedViewModel
    {
        /// <summary>
        /// Constructor
        /// </summary> 
        public ViewModel()
            : base()
        {
        }

    }
}
