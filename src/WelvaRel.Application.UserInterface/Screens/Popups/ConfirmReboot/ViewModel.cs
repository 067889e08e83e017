/*
 * Confirmation popup whose RebootNowCommand reboots the indexer. While the servo axis reports
 * enabled, the command swaps this popup for the imported reboot-not-allowed popup and does nothing
 * else. Otherwise it clears the project's reboot-required flag, queues the reboot method, closes
 * this popup and sends the application to the connection screen. Project, engine, reboot method
 * and the follow-up popup are all composition imports, so they must be filled before the command
 * runs.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using GaltaLix.Logging;
using WelvaRel.AsyncMethods.Configure;
using WelvaRel.IndexerCommunication;
using WelvaRel.ProjectInfo;
using WelvaRel.UserInterface.Popups;
using GaltaLix;

namespace WelvaRel.Application.UserInterface.Screens.Popups.ConfirmReboot
{
    [Export]
    public class ViewModel : PopupViewModel
    {
        #region Project Property

        private IProject _Project;
        [Import]
        public IProject Project
        {
            get { return _Project; }
            protected set { SetProperty(ref _Project, value); }
        }

        #endregion

        #region IndexerEngine Property

        private IEngineProperties _IndexerEngine;
        [Import]
        public IEngineProperties IndexerEngine
        {
            get { return _IndexerEngine; }
            private set { SetProperty(ref _IndexerEngine, value); }
        }

        #endregion

        #region RebootIndexerMethod Property

        private IRebootIndexerMethod _RebootIndexerMethod;
        [Import]
        public IRebootIndexerMethod RebootIndexerMethod
        {
            get { return _RebootIndexerMethod; }
            protected set { SetProperty(ref _RebootIndexerMethod, value); }
        }

        #endregion

        #region RebootNotAllowedViewModel Property
        /// <summary>
        /// Follow-up popup shown in place of this one when a reboot is refused because the servo
        /// axis is enabled.
        /// </summary>
        [Import]
        protected RebootNotAllowed.ViewModel RebootNotAllowedViewModel;
        #endregion

        #region Commands
        public ICommand RebootNowCommand { get; private set; }

        #endregion

        #region Construction
        public ViewModel()
        {
            RebootNowCommand = new RelayCommand(p => RebootIndexer());
        }
        #endregion


        /// <summary>
        /// The servo check has to come first. Returning early leaves RebootRequired untouched and
        /// nothing queued.
        /// </summary>
        private void RebootIndexer()
        {
            if (IndexerEngine.ServoAxisData.IsEnabled)
            {
                ApplicationViewModel.ChangePopup(RebootNotAllowedViewModel);
                return;
            }

            // The flag is cleared before the reboot is queued, and the switch to the connection
            // screen comes last, after this popup is closed.
            Project.RebootRequired = false;
            RebootIndexerMethod.Enqueue();
            CloseCurrentPopup();
            ApplicationViewModel.SwitchToConnectionScreenCommand.Execute(null);
        }
    }
}
