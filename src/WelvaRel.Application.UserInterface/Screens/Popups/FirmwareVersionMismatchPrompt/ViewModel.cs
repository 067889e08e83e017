using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using GaltaLix.Events;
using WelvaRel.Application.Resources.Strings;
using WelvaRel.Application.UserInterface;
using WelvaRel.IndexerCommunication;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;
using GaltaLix;

namespace WelvaRel.Application.UserInterface.Screens.Popups.FirmwareVersionMismatchPrompt
{
    /// <summary>
    /// Asks whether to keep restoring despite a firmware mismatch. PopupClosed carries the answer.
    /// IRestoreDontShowPrompt fires only with true, and only when RestoreDontShowPrompt is set.
    /// </summary>
    [Export]
    public class ViewModel : PopupViewModel, IFirmwareVersionMismatchViewModel
    {
        // Event fires when this popup is closed.  Event bool if true to perform the action - if false the action is cancelled for example continue restoring the property file.
        public event EventHandler<bool> PopupClosed;

        // Event fires when the popup is closed, bool if true to suppress the IndexerNotConfiguredErrorPrompt
        public event EventHandler<bool> IRestoreDontShowPrompt;

        private IEngineProperties _IndexerEngine;
        /// <summary>
        /// Import the IEngineProperties class
        /// </summary>
        [Import]
        public IEngineProperties IndexerEngine
        {
            get { return _IndexerEngine; }
            private set { SetProperty(ref _IndexerEngine, value, "IndexerEngine"); }
        }

        
        public string _Message;
        public string Message
        {
            get { return _Message; }
            set { SetProperty(ref _Message, value, "Message"); }
        }
        
        public bool _RestoreDontShowPrompt;
        /// <summary>
        /// Both buttons read this, so the don't-show choice holds whether the restore goes on or is
        /// cancelled.
        /// </summary>
        public bool RestoreDontShowPrompt
        {
            get { return _RestoreDontShowPrompt; }
            set { SetProperty(ref _RestoreDontShowPrompt, value, "RestoreDontShowPrompt"); }
        }
        
        public ICommand ContinueRestoreCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Initializes the view model before loading
        /// </summary>
        /// <returns></returns>
        public override bool Initialize()
        {
            // Rebuilt on every opening from the firmware version read then; IndexerEngine must be
            // imported first. For example, version 2.1 yields "Current firmware version 2.1 "
            // followed by the two resource texts joined by spaces.
            Message =  "Current firmware version " + IndexerEngine.ControllerFirmwareVersion + " " + Text.FirmwareMismatchPromptMessage + " " + Text.RestoreDefaultMessage;

            return base.Initialize();
        }

        /// <summary>
        /// Constructor
        /// </summary> 
        public ViewModel()
            : base()
        {
            ContinueRestoreCommand = new RelayCommand(p => ContinueRestoring());

            CancelCommand = new RelayCommand(p =>
            {
                // Close, answer, then suppress request, the same order as ContinueRestoring.
                // Handlers always see PopupClosed before IRestoreDontShowPrompt.
                CloseCurrentPopup();

                // command not to restore file
                EventHelper.FireEvent(this, PopupClosed, false);

                // check to suppress indexer error
                if (RestoreDontShowPrompt)
                {
                    // Nothing fires when unchecked; listeners get no false.
                    EventHelper.FireEvent(this, IRestoreDontShowPrompt, true);
                }
            });
        }


        /// <summary>
        /// Closes the popup and continues restoring the file
        /// </summary>
        private void ContinueRestoring()
        {
            // Closes before firing, so handlers that start the restore run with this popup gone.
            CloseCurrentPopup();

            // command to restore file
            EventHelper.FireEvent(this, PopupClosed, true);

            // check to suppress indexer error
            if (RestoreDontShowPrompt)
            {
                EventHelper.FireEvent(this, IRestoreDontShowPrompt, true);
            }
        }

    }
}
