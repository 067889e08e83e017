/*
 * Exported popup view model that exposes one string, ContentDisplayPath, for its view; the class
 * adds no commands or events of its own.
 */
using System.ComponentModel.Composition;
using GaltaLix;
using GaltaLix.Events;
using WelvaRel.Application.UserInterface;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Popups.HelpScreen
{
    [Export]
    public class ViewModel : PopupViewModel
    {
        private string _ContentDisplayPath;
        public string ContentDisplayPath
        {
          get { return _ContentDisplayPath; }
          // Each assignment is passed to the base SetProperty helper under the name
          // ContentDisplayPath.
          set { SetProperty(ref _ContentDisplayPath, value, "ContentDisplayPath"); }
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
