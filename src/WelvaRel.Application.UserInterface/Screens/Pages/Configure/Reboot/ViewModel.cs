/*
 * Backs the reboot sub-page, where a single command decides which popup the application shows when
 * the user asks to reboot the indexer. MEF fills the application view model, both popup view
 * models and the engine properties after construction, so the command relies on composition having
 * finished before it runs.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using WelvaRel.Application.UserInterface.Screens.Popups.ConfirmReboot;
using WelvaRel.Application.UserInterface.Screens.Popups.RebootNotAllowed;
using WelvaRel.IndexerCommunication;
using GaltaLix;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Configure.Reboot
{
    [Export]
    public class ViewModel : SubPageViewModel
    {
        private WelvaRel.UserInterface.IApplicationViewModel _ApplicationViewModel;

        [Import]
        public WelvaRel.UserInterface.IApplicationViewModel ApplicationViewModel
        {
            get { return this._ApplicationViewModel; }
            protected set
            {
                this.SetProperty(ref _ApplicationViewModel, value, "ApplicationViewModel");
            }
        }

        [Import]
        protected Popups.ConfirmReboot.ViewModel ConfirmRebootViewModel;
        
        [Import]
        protected Popups.RebootNotAllowed.ViewModel RebootNotAllowedViewModel;

        private IEngineProperties _IndexerEngine;
        [Import]
        public IEngineProperties IndexerEngine
        {
            get { return this._IndexerEngine; }
            private set { this.SetProperty(ref this._IndexerEngine, value, "IndexerEngine"); }
        }

        public ICommand RebootIndexerCommand { get; private set; }

        public ViewModel()
            : base()
        {
            // The command parameter is ignored, and every execution goes through CommandReboot.
            this.RebootIndexerCommand = new RelayCommand((p) => { this.CommandReboot(); });
        }

        /// <summary>
        /// While the servo axis reports enabled, the refusal popup is shown instead of the
        /// confirmation. No reboot starts here; only the popup is chosen.
        /// </summary>
        private void CommandReboot()
        {
            if (this.IndexerEngine.ServoAxisData.IsEnabled)
            {
                ApplicationViewModel.ChangePopup(this.RebootNotAllowedViewModel);
            }
            else
            {
                ApplicationViewModel.ChangePopup(this.ConfirmRebootViewModel);
            }
        }
    }
}
