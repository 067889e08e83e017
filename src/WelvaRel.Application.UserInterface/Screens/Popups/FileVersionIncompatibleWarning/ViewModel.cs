/*
 * Exported popup view model that carries one integer, FileVersion, for its view to bind to; a
 * caller assigns it before showing the popup.
 */
using System.ComponentModel.Composition;
using GaltaLix;
using GaltaLix.Events;
using WelvaRel.Application.UserInterface;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Popups.FileVersionIncompatibleWarning
{
    [Export]
    public class ViewModel : PopupViewModel, IFileVersionIncompatibleViewModel
    {
        private int _FileVersion;
        public int FileVersion
        {
            get { return _FileVersion; }
            // Assignment goes through the base SetProperty helper, which is given the property
            // name as text.
            set { SetProperty(ref _FileVersion, value, "FileVersion"); }
        }
        
        /// <summary>
        /// Constructor
        /// </summary> 
        public ViewModel()
            : base()
        {
        }
    }
}
