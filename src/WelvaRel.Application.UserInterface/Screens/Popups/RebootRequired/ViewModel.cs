/*
 * Asks whether to reboot now or later and records the answer in the imported project's
 * RebootRequired flag. Rebooting now also queues the imported reboot method and moves to the
 * connection screen. Choosing later only marks the reboot as still pending.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows.Input;
using GaltaLix.Events;
using WelvaRel.Application.UserInterface;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.Configure;
using WelvaRel.ProjectInfo;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;
using GaltaLix;

namespace WelvaRel.Application.UserInterface.Screens.Popups.RebootRequired
{
    [Export]
    public class ViewModel : PopupViewModel, IRebootRequiredViewModel
    {
        private IProject _Project;

        [Import]
        public IProject Project
        {
          get { return _Project; }
          protected set { SetProperty(ref _Project, value, "Project"); }
        }

        private IRebootIndexerMethod _RebootIndexerMethod;

        [Import]
        public IRebootIndexerMethod RebootIndexerMethod
        {
            get { return _RebootIndexerMethod; }
            protected set { SetProperty(ref _RebootIndexerMethod, value, "RebootIndexerMethod"); }
        }

        public ICommand RebootNowCommand { get; private set; }
        public ICommand RebootLaterCommand { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary> 
        public ViewModel()
            : base()
        {
            RebootLaterCommand = new RelayCommand(p => RebootLater());
            RebootNowCommand = new RelayCommand(p => RebootNow());
        }

        
        private void RebootNow()
        {
            // Cleared before queuing, since choosing now settles the pending reboot.
            Project.RebootRequired = false;

            RebootIndexerMethod.Enqueue();

            // The popup closes after the reboot is queued and before the screen switch.
            CloseCurrentPopup();

            // go to connection page
            ApplicationViewModel.SwitchToConnectionScreenCommand.Execute(null);
        }

        private void RebootLater()
        {
            // Left true so the need to reboot stays recorded once the popup closes.
            Project.RebootRequired = true;

            CloseCurrentPopup();
        }

    }
}
