/*
 * Drives the upload sub-page, where the upload command first shows a save-project prompt. The
 * upload is queued only when that prompt closes with true, and it carries the two include flags,
 * both true by default. When the upload method later reports success, a success popup appears, and
 * a failed upload shows nothing from here. Initialize attaches the completion handler, so it must
 * run before an upload finishes for the success popup to appear.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using GaltaLix;
using WelvaRel.AsyncMethods.Connection;
using WelvaRel.IndexerCommunication;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Connection.Upload
{
    [Export]
    public class ViewModel : SubPageViewModel, IUploadViewModel
    {
        #region Fields

        private ProjectInfo.IProject _Project;
        private IUploadMethod _UploadMethod;
        private IEngineProperties _IndexerEngine;
        private IApplicationViewModel _ApplicationViewModel;
        /// <summary>
        /// Choose which parts the upload includes and are passed unchanged to UploadMethod.Enqueue.
        /// </summary>
        private bool _IncludeAxisConfig;
        private bool _IncludeSequenceTable;

        #endregion // Fields

        #region Imports

        [Import]
        protected IUploadSuccessfulViewModel UploadSuccessfulViewModel;
        [Import]
        protected ISaveProjectPromptViewModel SaveProjectPromptViewModel;

        #endregion // Imports

        #region Properties

        [Import]
        public ProjectInfo.IProject Project
        {
            get { return _Project; }
            protected set { SetProperty(ref _Project, value); }
        }

        [Import]
        public IUploadMethod UploadMethod
        {
            get { return _UploadMethod; }
            protected set { SetProperty(ref _UploadMethod, value); }
        }

        [Import]
        public IEngineProperties IndexerEngine
        {
            get { return _IndexerEngine; }
            protected set { SetProperty(ref _IndexerEngine, value); }
        }

        [Import]
        public IApplicationViewModel ApplicationViewModel
        {
            get { return _ApplicationViewModel; }
            protected set { SetProperty(ref _ApplicationViewModel, value); }
        }

        public bool IncludeAxisConfig
        {
            get { return _IncludeAxisConfig; }
            set { SetProperty(ref _IncludeAxisConfig, value); }
        }

        public bool IncludeSequenceTable
        {
            get { return _IncludeSequenceTable; }
            set { SetProperty(ref _IncludeSequenceTable, value); }
        }

        #endregion // Properties

        #region Commands

        public ICommand UploadCommand { get; private set; }

        #endregion // Commands

        #region Constructors

        public ViewModel()
            : base()
        {
            // The command opens the prompt instead of uploading, and the upload waits on the
            // prompt's result.
            UploadCommand = new RelayCommand(p => NavigateToSaveProjectPrompt());

            IncludeAxisConfig = true;
            IncludeSequenceTable = true;
        }

        #endregion // Constructors

        #region Methods

        public override bool Initialize()
        {
            // Detaching first keeps a single subscription even when Initialize runs more than
            // once.
            UploadMethod.FileUploadCompleted -= UploadMethod_FileUploadCompleted;
            UploadMethod.FileUploadCompleted += UploadMethod_FileUploadCompleted;

            return base.Initialize();
        }

        /// <summary>
        /// e is the upload outcome, and only true shows the success popup.
        /// </summary>
        private void UploadMethod_FileUploadCompleted(object sender, bool e)
        {
            if (e)
            {
                ApplicationViewModel.ChangePopup(UploadSuccessfulViewModel);
            }
        }

        private void NavigateToSaveProjectPrompt()
        {
            // Detaching first keeps one handler even if the command runs again before the prompt
            // closes.
            SaveProjectPromptViewModel.PopupClosed -= SaveProjectPromptViewModel_PopupClosed;
            SaveProjectPromptViewModel.PopupClosed += SaveProjectPromptViewModel_PopupClosed;
            ApplicationViewModel.ChangePopup(SaveProjectPromptViewModel);
        }


        /// <summary>
        /// The handler detaches itself, so each closing of the prompt queues at most one upload,
        /// and only when e is true.
        /// </summary>
        private void SaveProjectPromptViewModel_PopupClosed(object sender, bool e)
        {
            SaveProjectPromptViewModel.PopupClosed -= SaveProjectPromptViewModel_PopupClosed;
            if (e)
                UploadMethod.Enqueue(IncludeAxisConfig, IncludeSequenceTable);
        }

        #endregion // Methods
    } // class ViewModel
} // namespace
