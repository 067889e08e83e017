/*
 * View model for a prompt that asks whether to go on restoring factory defaults. Initialize builds
 * the shown message from the controller firmware version of the imported engine properties and two
 * resource strings. Continue and cancel both close the popup first, then raise PopupClosed with
 * true or false. When RestoreDontShowPrompt is ticked, either answer also raises
 * IRestoreDontShowPrompt with true.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using GaltaLix;
using GaltaLix.Events;
using WelvaRel.IndexerCommunication;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Popups.RestoreFactoryDefaultPrompt
{
    [Export]
    public class ViewModel : PopupViewModel, IRestoreFactoryDefaultPromptViewModel
    {
        #region Public Events
        public event EventHandler<Boolean> PopupClosed;
        public event EventHandler<Boolean> IRestoreDontShowPrompt;
        #endregion Public Events

        #region Private Variables
        private IEngineProperties _IndexerEngine;
        public String _Message;
        public Boolean _RestoreDontShowPrompt;
        #endregion Private Variables

        #region Public Properties
        public ICommand ContinueRestoreCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        [Import]
        public IEngineProperties IndexerEngine
        {
            get { return _IndexerEngine; }
            private set { SetProperty(ref _IndexerEngine, value); }
        }

        public String Message
        {
            get { return _Message; }
            set { SetProperty(ref _Message, value); }
        }

        public Boolean RestoreDontShowPrompt
        {
            get { return _RestoreDontShowPrompt; }
            set { SetProperty(ref _RestoreDontShowPrompt, value); }
        }
        #endregion Public Properties

        #region Public Functions
        /// <summary>
        /// Must run after composition has set IndexerEngine, because the message reads its firmware
        /// version; the inherited Initialize then returns true.
        /// </summary>
        public override Boolean Initialize()
        {
            Message = "Current firmware version " + IndexerEngine.ControllerFirmwareVersion + " " + WelvaRel.Application.Resources.Strings.Text.FirmwareMatchPromptMessage + " " + WelvaRel.Application.Resources.Strings.Text.RestoreDefaultMessage;

            return base.Initialize();
        }
        #endregion Public Functions

        #region Constructors
        public ViewModel()
        {
            ContinueRestoreCommand = new RelayCommand(p =>
            {
                ContinueRestoring();
            });

            // Cancel matches ContinueRestoring except that it passes false, so listeners can tell
            // the two answers apart by the event argument alone.
            CancelCommand = new RelayCommand(p =>
            {
                CloseCurrentPopup();

                this.FireEvent(PopupClosed, false);

                if (RestoreDontShowPrompt)
                {
                    this.FireEvent(IRestoreDontShowPrompt, true);
                }
            });
        }
        #endregion Constructors

        private void ContinueRestoring()
        {
            CloseCurrentPopup();
            this.FireEvent(PopupClosed, true);

            // IRestoreDontShowPrompt is only ever raised with true; an unticked box raises nothing
            // at all rather than false.
            if (RestoreDontShowPrompt)
            {
                this.FireEvent(IRestoreDontShowPrompt, true);
            }
        }
    }
}
