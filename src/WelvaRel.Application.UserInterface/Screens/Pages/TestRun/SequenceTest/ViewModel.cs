/*
 * Drives a controller's sequence test from the screen by reading and writing tags that the indexer
 * engine exposes. Initialize looks up each tag by its id in IndexerEngine.IndexerTags and seeds
 * the starting step from the active project's test settings. Deinitialize copies that step back,
 * so the two calls bracket each visit to the sub page. Most commands only write true to a command
 * tag. The servo command toggles a tag, the test mode command opens a warning popup, and download
 * queues a job through the download method and listens for the engine's result events.
 */
namespace WelvaRel.Application.UserInterface.Screens.Pages.TestRun.SequenceTest
{
    using GaltaLix;
    using GaltaLix.Logging;
    using WelvaRel.AsyncMethods.Connection;
    using WelvaRel.IndexerCommunication;
    using WelvaRel.ProjectInfo;
    using WelvaRel.UserInterface;
    using WelvaRel.UserInterface.Popups;
    using ScreenPopups = WelvaRel.Application.UserInterface.Screens.Popups;
    using System;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;

    [Export]
    public class ViewModel : SubPageViewModel
    {
        #region Fields

        private IProject _Project;
        private IStepData _ActiveStep;
        private IApplicationViewModel _ApplicationViewModel;
        private IEngineProperties _IndexerEngine;

        /// <summary>
        /// Controller tags stay null until Initialize runs, and any tag whose id the engine does
        /// not list stays null after it. The command methods use them without checking, so they
        /// depend on Initialize having found them.
        /// </summary>
        private ITag _SequenceStartCmdTag;
        private ITag _SequencePauseCmdTag;
        private ITag _SequenceCancelCmdTag;
        private ITag _SequenceAdvStepCmdTag;
        private ITag _SequenceActiveStepTag;
        private ITag _SequenceStartingStepTag;
        private ITag _SequenceResumeTag;
        private ITag _StepRunningTag;
        private ITag _ServoOnCmdTag;
        private ITag _TestModeEnabledTag;
        private ITag _ServoStatusTag;

        private bool _DownloadButtonEnabled;

        private IDownloadMethod _DownloadMethod;

        #endregion Fields

        #region Imports

        /// <summary>
        /// Popup opened by OpenReferenceTableCommand through the application view model.
        /// </summary>
        [Import]
        public IFlagReferenceViewModel FlagReferenceViewModel;

        /// <summary>
        /// Warning popups that EnableTestMode chooses between, based on the test mode state the
        /// controller reports.
        /// </summary>
        [Import]
        public ScreenPopups.DisableTestModeWarning.ViewModel DisableTestModeWarningViewModel;

        [Import]
        private ScreenPopups.EnableTestModeWarning.ViewModel EnableTestModeWarningViewModel;

        /// <summary>
        /// Popups opened by the download event handlers, one for a failed download and one for a
        /// download that needs a reboot.
        /// </summary>
        [Import]
        private ScreenPopups.SequenceTableDownloadFailed.ViewModel SequenceTableDownloadFailedViewModel;

        [Import]
        private ScreenPopups.RebootRequired.ViewModel RebootRequiredViewModel;

        /// <summary>
        /// Its ActiveProject.TestSettings holds the starting step that moves between the project
        /// and the controller tag.
        /// </summary>
        [Import]
        public IProject Project
        {
            get { return _Project; }
            protected set { SetProperty(ref _Project, value); }
        }

        public IStepData ActiveStep
        {
            get { return _ActiveStep; }
            set { SetProperty(ref _ActiveStep, value); }
        }

        [Import]
        public IApplicationViewModel ApplicationViewModel
        {
            get { return _ApplicationViewModel; }
            set { SetProperty(ref _ApplicationViewModel, value); }
        }

        /// <summary>
        /// Supplies the tag list, the sequence running, paused and connection state, and the
        /// sequence table download events used below.
        /// </summary>
        [Import]
        public IEngineProperties IndexerEngine
        {
            get { return _IndexerEngine; }
            set { SetProperty(ref _IndexerEngine, value); }
        }

        public ITag SequenceStartCmdTag
        {
            get { return _SequenceStartCmdTag; }
            set { SetProperty(ref _SequenceStartCmdTag, value); }
        }

        public ITag SequencePauseCmdTag
        {
            get { return _SequencePauseCmdTag; }
            set { SetProperty(ref _SequencePauseCmdTag, value); }
        }

        public ITag SequenceCancelCmdTag
        {
            get { return _SequenceCancelCmdTag; }
            set { SetProperty(ref _SequenceCancelCmdTag, value); }
        }

        public ITag SequenceAdvStepCmdTag
        {
            get { return _SequenceAdvStepCmdTag; }
            set { SetProperty(ref _SequenceAdvStepCmdTag, value); }
        }

        public ITag SequenceActiveStepTag
        {
            get { return _SequenceActiveStepTag; }
            set { SetProperty(ref _SequenceActiveStepTag, value); }
        }

        public ITag SequenceStartingStepTag
        {
            get { return _SequenceStartingStepTag; }
            set { SetProperty(ref _SequenceStartingStepTag, value); }
        }

        public ITag SequenceResumeTag
        {
            get { return _SequenceResumeTag; }
            set { SetProperty(ref _SequenceResumeTag, value); }
        }

        public ITag StepRunningTag
        {
            get { return _StepRunningTag; }
            set { SetProperty(ref _StepRunningTag, value); }
        }

        public ITag ServoOnCmdTag
        {
            get { return _ServoOnCmdTag; }
            set { SetProperty(ref _ServoOnCmdTag, value); }
        }

        public ITag TestModeEnabledTag
        {
            get { return _TestModeEnabledTag; }
            set { SetProperty(ref _TestModeEnabledTag, value); }
        }

        public ITag ServoStatusTag
        {
            get { return _ServoStatusTag; }
            set { SetProperty(ref _ServoStatusTag, value); }
        }

        /// <summary>
        /// Worked out on every read rather than stored. It is false with no engine, while a
        /// sequence runs, or whenever the engine is not connected. For example, a connected engine
        /// with no sequence running gives true.
        /// </summary>
        public bool DownloadButtonEnabled
        {
            get 
            {
                if (IndexerEngine == null) { return false; }
                if (IndexerEngine.IsSequenceRunning) { return false; }
                if (IndexerEngine.ConnectionStatus != ConnectionStatuses.Connected) { return false; }

                return true; 
            }
            private set { SetProperty(ref _DownloadButtonEnabled, value); }
        }

        /// <summary>
        /// Queue that carries out the sequence table download started by Download.
        /// </summary>
        [Import]
        public IDownloadMethod DownloadMethod
        {
            get { return _DownloadMethod; }
            protected set { SetProperty(ref _DownloadMethod, value); }
        }

        #endregion Imports

        #region Public Commands

        public ICommand OpenReferenceTableCommand { get; private set; }
        public ICommand StartSequenceCommand { get; private set; }
        public ICommand PauseSequenceCommand { get; private set; }
        public ICommand StopSequenceCommand { get; private set; }
        public ICommand AdvanceSequenceStepCommand { get; private set; }
        public ICommand EnableServoCommand { get; private set; }
        public ICommand EnableTestModeCommand { get; private set; }
        public ICommand DownloadSequenceTableCommand { get; private set; }

        #endregion Public Commands

        #region Constructors

        /// <summary>
        /// Each command only forwards to a private method, which reads the imported members when
        /// the button is pressed.
        /// </summary>
        public ViewModel()
            : base()
        {
            // Commands to execute functions when buttons are pressed.
            OpenReferenceTableCommand = new RelayCommand(
                p => 
                {
                    ApplicationViewModel.ChangePopup(FlagReferenceViewModel);
                });

            StartSequenceCommand = new RelayCommand(
                p =>
                {
                    StartSequence();
                });

            PauseSequenceCommand = new RelayCommand(
                p =>
                {
                    PauseSequence();
                });

            StopSequenceCommand = new RelayCommand(
                p =>
                {
                    StopSequence();
                });

            AdvanceSequenceStepCommand = new RelayCommand(
                p =>
                {
                    AdvanceSequenceStep();
                });

            EnableServoCommand = new RelayCommand(
                p =>
                {
                    EnableServo();
                });

            EnableTestModeCommand = new RelayCommand(
                p =>
                {
                    EnableTestMode();
                });

            DownloadSequenceTableCommand = new RelayCommand(
                p =>
                {
                    Download();
                });
        }
        #endregion Constructors

        #region Public Functions

        public override bool Initialize()
        {
            // FirstOrDefault gives null for a missing id and takes the first match when an id
            // appears twice. StepRunningTag uses the IsSequenceRunning id and ServoStatusTag uses
            // IsServoOn.
            SequenceActiveStepTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.SequenceActiveStep);
            SequenceAdvStepCmdTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.SequenceAdvStepCmd);
            SequenceCancelCmdTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.SequenceCancelCmd);
            SequencePauseCmdTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.SequencePauseCmd);
            SequenceResumeTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.SequenceResume);
            SequenceStartCmdTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.SequenceStartCmd);
            SequenceStartingStepTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.SequenceStartingStep);
            StepRunningTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.IsSequenceRunning);
            ServoOnCmdTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.ServoOnCmd);
            TestModeEnabledTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.TestModeEnabled);
            ServoStatusTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.IsServoOn);

            // Seeds the controller with the saved starting step; for example, a saved
            // StartingStepNumber of 3 becomes the tag's WriteValue 3.
            if (SequenceStartingStepTag != null)
            {
                SequenceStartingStepTag.WriteValue = Project.ActiveProject.TestSettings.StartingStepNumber;
            }

            // The download button reads the engine state again each time the sub page is shown.
            FirePropertyChanged("DownloadButtonEnabled");
            // Returns whatever the base class reports, after the tags and starting step are set
            // up.
            return base.Initialize();
        }

        public override bool Deinitialize()
        {
            // Stores the tag's written starting step back into the project settings, the reverse
            // of the write in Initialize, skipped as there when the controller has no such tag.
            // The cast to short needs WriteValue to hold a boxed short.
            if (SequenceStartingStepTag != null)
            {
                Project.ActiveProject.TestSettings.StartingStepNumber = (short)SequenceStartingStepTag.WriteValue;
            }

            return base.Deinitialize();
        }

        #endregion Public Functions

        #region Private Functions

        private void Download()
        {
            // Removing each handler before adding it keeps repeated clicks from attaching it
            // twice, which would show the same popup twice for one result.
            IndexerEngine.SequenceTableDownloaded -= IndexerEngine_SequenceTableDownloaded;
            IndexerEngine.SequenceTableDownloaded += IndexerEngine_SequenceTableDownloaded;

            IndexerEngine.SequenceTableRebootRequired -= IndexerEngine_SequenceTableRebootRequired;
            IndexerEngine.SequenceTableRebootRequired += IndexerEngine_SequenceTableRebootRequired;

            // The handlers are attached before the job is queued, so a result raised by the engine
            // reaches them.
            DownloadMethod.Enqueue(false, true);
        }

        /// <summary>
        /// Handles one download result, then detaches itself so later results from other downloads
        /// open no popup here. A false result means the table did not download. The reboot handler
        /// stays attached until it fires or Download attaches it again.
        /// </summary>
        private void IndexerEngine_SequenceTableDownloaded(object sender, bool e)
        {
            IndexerEngine.SequenceTableDownloaded -= IndexerEngine_SequenceTableDownloaded;

            if (!e)
            {
                // show popup saying file didn't download
                ApplicationViewModel.ChangePopup(SequenceTableDownloadFailedViewModel);
            }
        }

        /// <summary>
        /// Detaches both handlers before opening the reboot popup, so a result for the same
        /// download that arrives afterwards opens no failure popup on top of it.
        /// </summary>
        private void IndexerEngine_SequenceTableRebootRequired(object sender, EventArgs e)
        {
            IndexerEngine.SequenceTableDownloaded -= IndexerEngine_SequenceTableDownloaded;
            IndexerEngine.SequenceTableRebootRequired -= IndexerEngine_SequenceTableRebootRequired;

            ApplicationViewModel.ChangePopup(RebootRequiredViewModel);
        }

        /// <summary>
        /// Flips the servo command to the opposite of its current read value. The cast needs
        /// ReadValue to hold a boxed bool, so a null or other type throws.
        /// </summary>
        private void EnableServo()
        {
            if ((bool)ServoOnCmdTag.ReadValue) { ServoOnCmdTag.WriteValue = false; }
            else { ServoOnCmdTag.WriteValue = true; }
        }
        
        private void EnableTestMode()
        {
            // The popup is chosen from the state the controller reports; the popup writes the
            // tag.
            var enable = !(bool)TestModeEnabledTag.ReadValue; // toggle button value

            // The same cast rule as EnableServo applies to TestModeEnabledTag.ReadValue.
            if (enable)
            {
                ApplicationViewModel.ChangePopup(EnableTestModeWarningViewModel);
            }
            else
            {
                ApplicationViewModel.ChangePopup(DisableTestModeWarningViewModel);
            }
        }

        /// <summary>
        /// Sets the start command bit only; nothing in this class sets it back to false.
        /// </summary>
        private void StartSequence()
        {
            SequenceStartCmdTag.WriteValue = true;
        }

        /// <summary>
        /// One button both pauses and resumes. While the engine reports the sequence paused, it
        /// writes the resume tag; otherwise it writes the pause tag.
        /// </summary>
        private void PauseSequence()
        {
            if (IndexerEngine.IsSequencePaused) { SequenceResumeTag.WriteValue = true; }
            else { SequencePauseCmdTag.WriteValue = true; }
        }

        /// <summary>
        /// Sets the cancel command bit, which, like start, this class never clears.
        /// </summary>
        private void StopSequence()
        {
            SequenceCancelCmdTag.WriteValue = true;
        }

        /// <summary>
        /// Sets the advance-step command bit; each press writes true again, and clearing it is left
        /// outside this class.
        /// </summary>
        private void AdvanceSequenceStep()
        {
            SequenceAdvStepCmdTag.WriteValue = true;
        }

        #endregion Private Functions
    }
}
