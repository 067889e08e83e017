/*
 * Exported popup view model that declares no members beyond a parameterless constructor, so its
 * view relies only on what PopupViewModel provides.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using GaltaLix.Events;
using GaltaLix.Logging;
using WelvaRel.Application.UserInterface;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;
using GaltaLix;

namespace WelvaRel.Application.UserInterface.Screens.Popups.IncompatibleProduct
{
    [Export]
    public class ViewModel : PopupViewModel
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
