/*
 * Runs the download page: ServoPromptCommand calls DownloadMethod.Enqueue with the
 * IncludeAxisConfig and IncludeSequenceTable flags. It does so at once when SkipPrompt is set, or
 * after the servo-pack backup popup is closed with true. When the sequence table is included, it
 * also listens to the engine: a false SequenceTableDownloaded shows the sequence-table failure
 * popup, and SequenceTableRebootRequired shows the reboot popup. A successful DownloadComplete
 * with axis config included also shows the reboot popup. Each subscription is preceded by its
 * removal, and handlers detach themselves when they fire.
 */
namespace WelvaRel.Application.UserInterface.Screens.Pages.Connection.Download
{
    #region Namespaces

    using WelvaRel.AsyncMethods.Connection;
    using System;
    using System.ComponentModel.Composition;
    using System.Windows.Input;
    using WelvaRel.ProjectInfo;
    using GaltaLix;
    using WelvaRel.UserInterface;
    using WelvaRel.IndexerCommunication;
    using WelvaRel.UserInterface.Popups;
    using WelvaRel.Application.UserInterface.Screens.Popups.SequenceTableDownloadFailed;

    #endregion Namespaces

    // ----------------------------------------------------------------

    [Export]
    public class ViewModel : SubPageViewModel, IDownloadViewModel
    {
        #region Private Fields
        private IProject _Project;
        private IDownloadMethod _DownloadMethod;
        private IEngineProperties _IndexerEngine;
        private IApplicationViewModel _ApplicationViewModel;

        private bool _IncludeAxisConfig;
        private bool _SkipPrompt;
        private bool _IncludeServoParam;
        private bool _IncludeSequenceTable;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Axis config and sequence table are included by default. SkipPrompt starts false, so the
        /// backup prompt shows on first use.
        /// </summary>
        public ViewModel()
        {
            ServoPromptCommand = new RelayCommand(p => this.EnableServoPrompt());

            IncludeAxisConfig = true;
            IncludeSequenceTable = true;
        }

        #endregion

        #region Public Properties

        [Import]
        public IProject Project
        {
            get { return _Project; }
            protected set { this.SetProperty(ref _Project, value, () => this.Project); }
        }

        [Import]
        public IDownloadMethod DownloadMethod
        {
            get { return _DownloadMethod; }
            set { this.SetProperty(ref _DownloadMethod, value, () => this.DownloadMethod); }
        }

        [Import]
        public IEngineProperties IndexerEngine
        {
            get { return _IndexerEngine; }
            protected set { this.SetProperty(ref _IndexerEngine, value, () => this.IndexerEngine); }
        }

        /// <summary>
        /// This is the target of every ChangePopup call in this class.
        /// </summary>
        [Import]
        public IApplicationViewModel ApplicationViewModel
        {
            get { return _ApplicationViewModel; }
            protected set { this.SetProperty(ref _ApplicationViewModel, value, () => this.ApplicationViewModel); }
        }

        public Boolean IncludeAxisConfig
        {
            get { return _IncludeAxisConfig; }
            set { this.SetProperty(ref _IncludeAxisConfig, value, () => this.IncludeAxisConfig); }
        }

        /// <summary>
        /// Within this class it becomes true only through
        /// ServoPackPnBackUpPromptViewModel_DontShowPrompt. After that, EnableServoPrompt enqueues
        /// without the backup popup.
        /// </summary>
        public Boolean SkipPrompt
        {
            get { return _SkipPrompt; }
            set { this.SetProperty(ref _SkipPrompt, value, () => this.SkipPrompt); }
        }

        public Boolean IncludeServoParam
        {
            get { return _IncludeServoParam; }
            set { this.SetProperty(ref _IncludeServoParam, value, () => this.IncludeServoParam); }
        }

        public Boolean IncludeSequenceTable
        {
            get { return _IncludeSequenceTable; }
            set { this.SetProperty(ref _IncludeSequenceTable, value, () => this.IncludeSequenceTable); }
        }

        [Import]
        protected IRebootRequiredViewModel RebootRequiredViewModel;

        [Import]
        protected IServoPackPnBackUpPromptViewModel ServoPackPnBackUpPromptViewModel;

        #endregion Public Properties

        #region Commands

        public ICommand ServoPromptCommand { get; private set; }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Removes both sequence-table handlers, so a later SequenceTableDownloaded from this
        /// download is no longer handled.
        /// </summary>
        void IndexerEngine_SequenceTableRebootRequired(Object sender, EventArgs e)
        {
            this.IndexerEngine.SequenceTableDownloaded -= IndexerEngine_SequenceTableDownloaded;
            this.IndexerEngine.SequenceTableRebootRequired -= IndexerEngine_SequenceTableRebootRequired;
            this.ApplicationViewModel.ChangePopup(this.RebootRequiredViewModel);
        }

        /// <summary>
        /// Only a false result shows the failure popup. It removes only its own subscription; the
        /// reboot-required handler stays attached until it fires or is re-added by the next
        /// download.
        /// </summary>
        void IndexerEngine_SequenceTableDownloaded(Object sender, Boolean e)
        {
            this.IndexerEngine.SequenceTableDownloaded -= IndexerEngine_SequenceTableDownloaded;

            if (!e)
            {
                this.ApplicationViewModel.ChangePopup(this.SequenceTableDownloadFailedViewModel);
            }
        }

        /// <summary>
        /// Detaches after one answer. False leaves SkipPrompt as it was.
        /// </summary>
        void ServoPackPnBackUpPromptViewModel_DontShowPrompt(object sender, bool f)
        {
            this.ServoPackPnBackUpPromptViewModel.ISendDontShowPrompt -= this.ServoPackPnBackUpPromptViewModel_DontShowPrompt;

            if (f)
            {
                this.SkipPrompt = true;
            }

        }

        #endregion Event Handlers

        #region Private Functions

        void EnableServoPrompt()
        {
            // Subscribed before the prompt can be shown, so the popup's don't-show answer reaches
            // SkipPrompt.
            this.ServoPackPnBackUpPromptViewModel.ISendDontShowPrompt -= ServoPackPnBackUpPromptViewModel_DontShowPrompt;
            this.ServoPackPnBackUpPromptViewModel.ISendDontShowPrompt += ServoPackPnBackUpPromptViewModel_DontShowPrompt;

            if (this.SkipPrompt)
            {
                this.DownloadMethod.DownloadComplete -= DownloadMethod_DownloadComplete;
                this.DownloadMethod.DownloadComplete += DownloadMethod_DownloadComplete;

                // Engine sequence-table events are watched only when the table is part of the
                // download; otherwise neither the failure popup nor the reboot popup can come from
                // them.
                if (this.IncludeSequenceTable)
                {
                    this.IndexerEngine.SequenceTableDownloaded -= IndexerEngine_SequenceTableDownloaded;
                    this.IndexerEngine.SequenceTableDownloaded += IndexerEngine_SequenceTableDownloaded;

                    this.IndexerEngine.SequenceTableRebootRequired -= IndexerEngine_SequenceTableRebootRequired;
                    this.IndexerEngine.SequenceTableRebootRequired += IndexerEngine_SequenceTableRebootRequired;
                }


                // This is the same setup and Enqueue call as in
                // ServoPackPnBackUpPromptViewModel_PopupClosed, so both places must change
                // together.
                this.DownloadMethod.Enqueue(this.IncludeAxisConfig, this.IncludeSequenceTable);
            }
            else if (!this.SkipPrompt)
            {
                this.ServoPackPnBackUpPromptViewModel.PopupClosed -= this.ServoPackPnBackUpPromptViewModel_PopupClosed;
                this.ServoPackPnBackUpPromptViewModel.PopupClosed += this.ServoPackPnBackUpPromptViewModel_PopupClosed;
                this.ApplicationViewModel.ChangePopup(this.ServoPackPnBackUpPromptViewModel);
            }

        }

        /// <summary>
        /// IncludeAxisConfig is read when the download completes, not when it was enqueued. The
        /// non-short-circuit &amp; still needs both operands true: IncludeAxisConfig false with e
        /// true shows no popup, and a failed download (e false) never does.
        /// </summary>
        private void DownloadMethod_DownloadComplete(object sender, bool e)
        {
            this.DownloadMethod.DownloadComplete -= DownloadMethod_DownloadComplete;
            if (this.IncludeAxisConfig & e)
            {
                this.ApplicationViewModel.ChangePopup(this.RebootRequiredViewModel);
            }

        }

        /// <summary>
        /// A false result only detaches. True repeats the setup and enqueue of the skip path in
        /// EnableServoPrompt.
        /// </summary>
        private void ServoPackPnBackUpPromptViewModel_PopupClosed(object sender, bool e)
        {
            this.ServoPackPnBackUpPromptViewModel.PopupClosed -= this.ServoPackPnBackUpPromptViewModel_PopupClosed;

            if (e)
            {
                this.DownloadMethod.DownloadComplete -= DownloadMethod_DownloadComplete;
                this.DownloadMethod.DownloadComplete += DownloadMethod_DownloadComplete;

                if (this.IncludeSequenceTable)
                {
                    this.IndexerEngine.SequenceTableDownloaded -= IndexerEngine_SequenceTableDownloaded;
                    this.IndexerEngine.SequenceTableDownloaded += IndexerEngine_SequenceTableDownloaded;

                    this.IndexerEngine.SequenceTableRebootRequired -= IndexerEngine_SequenceTableRebootRequired;
                    this.IndexerEngine.SequenceTableRebootRequired += IndexerEngine_SequenceTableRebootRequired;
                }
                this.DownloadMethod.Enqueue(this.IncludeAxisConfig, this.IncludeSequenceTable);
            }
        }

        /// <summary>
        /// MEF fills this private field like the protected popup imports.
        /// IndexerEngine_SequenceTableDownloaded shows it when a sequence-table download reports
        /// failure.
        /// </summary>
        [Import]
        private Popups.SequenceTableDownloadFailed.ViewModel SequenceTableDownloadFailedViewModel;

        #endregion Private Functions
    }
}
