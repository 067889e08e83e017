/*
 * Runs the software-update page: one command reinstalls the default archive with
 * InstallArchiveCleanMethod, and the other installs a zip chosen in a file dialog with
 * InstallArchiveAddReplaceMethod. Each path first shows a confirmation popup unless an earlier
 * DontShowPrompt event carrying true has set SkipRestorePrompt or SkipUpdatePrompt. The clean path
 * also shows the firmware-mismatch popup whenever the controller firmware version does not start
 * with "3.7.4". Every event handler removes itself when it fires, and each subscription is
 * preceded by a removal, so repeated clicks never stack duplicate handlers. An install that
 * reports true moves on to the reboot-required popup.
 */
namespace WelvaRel.Application.UserInterface.Screens.Pages.Configure.Update
{
    #region Namespaces

    using WelvaRel.AsyncMethods.Configure;
    using Microsoft.Win32;
    using System;
    using System.ComponentModel.Composition;
    using System.Windows.Input;
    using GaltaLix;
    using WelvaRel.IndexerCommunication;
    using System.Linq;
    using WelvaRel.ProjectInfo;
    using WelvaRel.UserInterface.Popups;
    using WelvaRel.Application.Resources.Strings;

    #endregion Namespaces

    // ----------------------------------------------------------------

    [Export]
    // ReSharper disable once CheckNamespace
    public class ViewModel : SubPageViewModel
    {
        #region Private Fields
        private IProject _Project;
        private IEngineProperties _IndexerEngine;
        private IInstallArchiveCleanMethod _InstallArchiveCleanMethod;
        private IInstallArchiveAddReplaceMethod _InstallArchiveAddReplaceMethod;

        private ITag _SoftwareVersionTag;

        /// <summary>
        /// Kept as a field rather than created per click, so FileName still holds the chosen path
        /// when UpdateSoftwarePromptViewModel_PopupClosed reads it after the confirmation popup.
        /// The filter limits the choice to .zip files.
        /// </summary>
        private OpenFileDialog chooseArchiveDialog = new OpenFileDialog {
                                                                           Filter = "Zip Files (*.zip) | *.zip",
                                                                           Title = Text.UpdateSubpage_ChooseArchiveToInstall
                                                                       };

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// Both commands ignore the command parameter and forward to the private method of the same
        /// name.
        /// </summary>
        public ViewModel()
        {
            this.InstallDefaultArchiveCommand = new RelayCommand(p => this.InstallDefaultArchive());
            this.ChooseAndInstallArchiveAddReplaceCommand = new RelayCommand(p => this.ChooseAndInstallArchiveAddReplace());
        }

        #endregion Constructors

        #region Imports

        /// <summary>
        /// These popup view models are handed to ApplicationViewModel.ChangePopup. The prompt ones
        /// raise PopupClosed with a bool, and the handlers below go on only when it is true.
        /// </summary>
        [Import]
        protected IRebootRequiredViewModel RebootRequiredViewModel;

        [Import]
        protected IUpdateSoftwarePromptViewModel UpdateSoftwarePromptViewModel;

        [Import]
        protected IRestoreFactoryDefaultPromptViewModel RestoreFactoryDefaultPromptViewModel;

        [Import]
        protected IFirmwareVersionMismatchViewModel FirmwareMismatchPromptViewModel;

        #endregion Imports

        #region Public Properties

        [Import]
        public IProject Project
        {
            get { return _Project; }
            private set { this.SetProperty(ref _Project, value, () => this.Project); }
        }

        /// <summary>
        /// Initialize reads this engine's tags and InstallDefaultArchive reads its
        /// ControllerFirmwareVersion, so the import must be filled before either runs.
        /// </summary>
        [Import]
        public IEngineProperties IndexerEngine
        {
            get { return _IndexerEngine; }
            private set { this.SetProperty(ref _IndexerEngine, value, () => this.IndexerEngine); }
        }

        /// <summary>
        /// Both install methods raise InstallComplete with a success flag, and the handlers below
        /// react only to true.
        /// </summary>
        [Import]
        public IInstallArchiveCleanMethod InstallArchiveCleanMethod
        {
            get { return _InstallArchiveCleanMethod; }
            set { this.SetProperty(ref _InstallArchiveCleanMethod, value, () => this.InstallArchiveCleanMethod); }
        }

        [Import]
        public IInstallArchiveAddReplaceMethod InstallArchiveAddReplaceMethod
        {
            get { return _InstallArchiveAddReplaceMethod; }
            set { this.SetProperty(ref _InstallArchiveAddReplaceMethod, value, () => this.InstallArchiveAddReplaceMethod); }
        }


        public ICommand InstallDefaultArchiveCommand { get; private set; }
        public ICommand ChooseAndInstallArchiveAddReplaceCommand { get; private set; }

        public ITag SoftwareVersionTag
        {
            get { return _SoftwareVersionTag; }
            set { this.SetProperty(ref _SoftwareVersionTag, value, () => this.SoftwareVersionTag); }
        }

        public override bool Initialize()
        {
            // FirstOrDefault leaves SoftwareVersionTag null when no indexer tag has the Id
            // Tags.SoftwareVersionNumber.
            this.SoftwareVersionTag = this.IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.SoftwareVersionNumber);

            return base.Initialize();
        }

        /// <summary>
        /// While this is true, the add/replace install is enqueued straight after the file is
        /// chosen, with no update popup.
        /// </summary>
        public Boolean SkipUpdatePrompt
        {
            get { return _SkipUpdatePrompt; }
            set { this.SetProperty(ref _SkipUpdatePrompt, value, () => this.SkipUpdatePrompt); }
        }

        /// <summary>
        /// While this is true, the restore popup is skipped, but the firmware-version check in
        /// InstallDefaultArchive still runs.
        /// </summary>
        public Boolean SkipRestorePrompt
        {
            get { return _SkipRestorePrompt; }
            set { this.SetProperty(ref _SkipRestorePrompt, value, () => this.SkipRestorePrompt); }
        }

        #endregion Public Properties

        #region Event Handlers


        /// <summary>
        /// Detaches itself first so one prompt answer is handled once. A false flag leaves
        /// SkipRestorePrompt unchanged rather than clearing it.
        /// </summary>
        void RestoreFactoryDefaultPromptViewModel_DontShowPrompt(object sender, bool f)
        {
            this.RestoreFactoryDefaultPromptViewModel.IRestoreDontShowPrompt -= RestoreFactoryDefaultPromptViewModel_DontShowPrompt;

            if (f)
            {
                this.SkipRestorePrompt = true;
            }

        }

        /// <summary>
        /// As with the restore prompt, a false flag does not reset SkipUpdatePrompt.
        /// </summary>
        void UpdateSoftwarePromptViewModel_DontShowPrompt(object sender, bool f)
        {
            this.UpdateSoftwarePromptViewModel.IUpdateDontShowPrompt -= UpdateSoftwarePromptViewModel_DontShowPrompt;

            if (f)
            {
                this.SkipUpdatePrompt = true;
            }
        }


        #endregion Event Handlers

        #region Private Functions

        /// <summary>
        /// When the firmware version does not start with "3.7.4", the firmware-mismatch popup is
        /// shown whatever SkipRestorePrompt is. With a matching version, SkipRestorePrompt true
        /// enqueues the clean install at once, and false shows the restore-factory-default popup.
        /// Both popups lead to the same Enqueue when closed with true.
        /// </summary>
        private void InstallDefaultArchive()
        {
            // Subscribed before any popup appears, so a don't-show choice made in the restore
            // popup is recorded in SkipRestorePrompt.
            this.RestoreFactoryDefaultPromptViewModel.IRestoreDontShowPrompt -= RestoreFactoryDefaultPromptViewModel_DontShowPrompt;
            this.RestoreFactoryDefaultPromptViewModel.IRestoreDontShowPrompt += RestoreFactoryDefaultPromptViewModel_DontShowPrompt;

            if (this.SkipRestorePrompt)
            {
                // StartsWith matches a prefix, so a version such as "3.7.41" also counts as
                // matching.
                if (!this.IndexerEngine.ControllerFirmwareVersion.StartsWith("3.7.4"))
                {
                    this.FirmwareMismatchPromptViewModel.PopupClosed -= this.FirmwareMismatchPromptViewModel_PopupClosed;
                    this.FirmwareMismatchPromptViewModel.PopupClosed += this.FirmwareMismatchPromptViewModel_PopupClosed;
                    this.ApplicationViewModel.ChangePopup(this.FirmwareMismatchPromptViewModel);
                }
                else
                {
                    // Removing before adding keeps exactly one InstallComplete subscription, even
                    // if the command runs again before the previous install finishes.
                    this.InstallArchiveCleanMethod.InstallComplete -= InstallArchiveCleanMethod_InstallComplete;
                    this.InstallArchiveCleanMethod.InstallComplete += InstallArchiveCleanMethod_InstallComplete;
                    this.InstallArchiveCleanMethod.Enqueue();
                }
            }
            else if (!this.SkipRestorePrompt && this.IndexerEngine.ControllerFirmwareVersion.StartsWith("3.7.4"))
            {
                this.RestoreFactoryDefaultPromptViewModel.PopupClosed -= this.RestoreFactoryDefaultPromptViewModel_PopupClosed;
                this.RestoreFactoryDefaultPromptViewModel.PopupClosed += this.RestoreFactoryDefaultPromptViewModel_PopupClosed;
                this.ApplicationViewModel.ChangePopup(this.RestoreFactoryDefaultPromptViewModel);
            }
            else
            {
                this.FirmwareMismatchPromptViewModel.PopupClosed -= this.FirmwareMismatchPromptViewModel_PopupClosed;
                this.FirmwareMismatchPromptViewModel.PopupClosed += this.FirmwareMismatchPromptViewModel_PopupClosed;
                this.ApplicationViewModel.ChangePopup(this.FirmwareMismatchPromptViewModel);
            }


        }


        /// <summary>
        /// Does nothing when there is no current application or main window, or when the dialog is
        /// cancelled (ShowDialog returns false or null).
        /// </summary>
        private void ChooseAndInstallArchiveAddReplace()
        {
            if (App.Current != null && App.Current.MainWindow != null)
            {
                if (this.chooseArchiveDialog.ShowDialog() == true)
                {
                    // Subscribed only after a file was chosen and before the update popup is
                    // shown, so that popup's don't-show answer sets SkipUpdatePrompt.
                    this.UpdateSoftwarePromptViewModel.IUpdateDontShowPrompt -= UpdateSoftwarePromptViewModel_DontShowPrompt;
                    this.UpdateSoftwarePromptViewModel.IUpdateDontShowPrompt += UpdateSoftwarePromptViewModel_DontShowPrompt;

                    if (this.SkipUpdatePrompt)
                    {
                        this.InstallArchiveAddReplaceMethod.InstallComplete -= InstallArchiveAddReplaceMethod_InstallComplete;
                        this.InstallArchiveAddReplaceMethod.InstallComplete += InstallArchiveAddReplaceMethod_InstallComplete;
                        // FileName is the full path of the selected zip and is passed straight to
                        // the add/replace install.
                        var path = this.chooseArchiveDialog.FileName;
                        this.InstallArchiveAddReplaceMethod.Enqueue(path);
                    }
                    else if (!this.SkipUpdatePrompt)
                    {
                        this.UpdateSoftwarePromptViewModel.PopupClosed -= UpdateSoftwarePromptViewModel_PopupClosed;
                        this.UpdateSoftwarePromptViewModel.PopupClosed += UpdateSoftwarePromptViewModel_PopupClosed;
                        this.ApplicationViewModel.ChangePopup(this.UpdateSoftwarePromptViewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Detaches itself so a later install cannot trigger it twice. Only a true result switches
        /// to the reboot-required popup; false shows nothing here.
        /// </summary>
        void InstallArchiveCleanMethod_InstallComplete(object sender, Boolean e)
        {
            this.InstallArchiveCleanMethod.InstallComplete -= InstallArchiveCleanMethod_InstallComplete;

            if (e)
            {
                this.ApplicationViewModel.ChangePopup(this.RebootRequiredViewModel);
            }
        }

        /// <summary>
        /// Closing the restore prompt with true starts the same clean install as the skip path.
        /// False only detaches.
        /// </summary>
        private void RestoreFactoryDefaultPromptViewModel_PopupClosed(object sender, bool e)
        {
            this.RestoreFactoryDefaultPromptViewModel.PopupClosed -= this.RestoreFactoryDefaultPromptViewModel_PopupClosed;
            if (e)
            {
                this.InstallArchiveCleanMethod.InstallComplete -= InstallArchiveCleanMethod_InstallComplete;
                this.InstallArchiveCleanMethod.InstallComplete += InstallArchiveCleanMethod_InstallComplete;
                this.InstallArchiveCleanMethod.Enqueue();
            }
        }

        /// <summary>
        /// Confirming the mismatch popup still enqueues the clean install, so the firmware check
        /// warns but does not block.
        /// </summary>
        private void FirmwareMismatchPromptViewModel_PopupClosed(Object sender, Boolean e)
        {
            this.FirmwareMismatchPromptViewModel.PopupClosed -= this.FirmwareMismatchPromptViewModel_PopupClosed;
            if (e)
            {
                this.InstallArchiveCleanMethod.InstallComplete -= InstallArchiveCleanMethod_InstallComplete;
                this.InstallArchiveCleanMethod.InstallComplete += InstallArchiveCleanMethod_InstallComplete;
                this.InstallArchiveCleanMethod.Enqueue();
            }
        }


        /// <summary>
        /// Same pattern as the clean-install handler: detach, then show the reboot-required popup
        /// only on true.
        /// </summary>
        void InstallArchiveAddReplaceMethod_InstallComplete(object sender, Boolean e)
        {
            this.InstallArchiveAddReplaceMethod.InstallComplete -= InstallArchiveAddReplaceMethod_InstallComplete;

            if (e)
            {
                this.ApplicationViewModel.ChangePopup(this.RebootRequiredViewModel);
            }
        }

        /// <summary>
        /// Reads FileName from the reused dialog field at close time, which is the zip picked just
        /// before this popup opened.
        /// </summary>
        private void UpdateSoftwarePromptViewModel_PopupClosed(object sender, bool e)
        {
            this.UpdateSoftwarePromptViewModel.PopupClosed -= this.UpdateSoftwarePromptViewModel_PopupClosed;
            if (e)
            {
                this.InstallArchiveAddReplaceMethod.InstallComplete -= InstallArchiveAddReplaceMethod_InstallComplete;
                this.InstallArchiveAddReplaceMethod.InstallComplete += InstallArchiveAddReplaceMethod_InstallComplete;
                var path = this.chooseArchiveDialog.FileName;
                this.InstallArchiveAddReplaceMethod.Enqueue(path);
            }              
        }


        /// <summary>
        /// Both flags default to false, so each prompt is shown until its DontShowPrompt handler
        /// sets the flag. No code in this class sets them back to false.
        /// </summary>
        private Boolean _SkipUpdatePrompt;

        private Boolean _SkipRestorePrompt;

        #endregion Private Functions
    }

}
