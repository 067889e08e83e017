/*
 * Abstract base for top-level screens that run the project file workflows: opening a recent or
 * browsed project, creating a new project, and reacting to the results of the queued open and new
 * operations. Each step of a workflow removes and then re-adds its event handler right before it
 * shows a popup or queues a method, and the handler removes itself when it fires. Opening stores
 * the target path in projectToBeOpened and shows a save prompt when a project is already active.
 * The open is queued only when that prompt returns true. The opened and invalid-version events
 * then close the file popup or show the version upgrade or incompatible popups.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows.Input;

using GaltaLix;
using GaltaLix.Logging;

using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.FileManagementCommunication;
using WelvaRel.Core.ProjectInfo;
using WelvaRel.ProjectInfo;
using AxisInfo = WelvaRel.ProjectInfo.AxisInfo;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.ParentScreens
{
    public abstract class ParentScreenViewModel : ScreenViewModel, IParentScreenViewModel
    {
        /// <summary>
        /// Path captured by OpenProject and read later by
        /// SaveProjectPromptAfterOpenCalled_PopupClosed, because the save prompt's closed event
        /// carries only a bool.
        /// </summary>
        string projectToBeOpened;

        /// <summary>
        /// Backing field for FilePopUpOpen; several workflow handlers clear it when a flow ends.
        /// </summary>
        private bool _FilePopUpOpen;
        [Import]
        protected ISaveProjectPromptViewModel SaveProjectPromptViewModel;
        [Import]
        protected INewProjectPromptViewModel NewProjectPromptViewModel;
        public bool FilePopUpOpen
        {
            get
            {
                return _FilePopUpOpen;
            }
            set
            {
                SetProperty(ref _FilePopUpOpen, value);
            }
        }

        private IProject _Project;
        [Import]
        public IProject Project
        {
            get
            {
                return _Project;
            }
            protected set
            {
                SetProperty(ref _Project, value);
            }
        }

        private IApplicationViewModel _ApplicationViewModel;
        [Import]
        protected IApplicationViewModel ApplicationViewModel
        {
            get
            {
                return _ApplicationViewModel;
            }
            set
            {
                SetProperty(ref _ApplicationViewModel, value);
            }
        }

        private INewProjectMethod _NewProjectMethod;
        [Import]
        public INewProjectMethod NewProjectMethod
        {
            get
            {
                return _NewProjectMethod;
            }
            protected set
            {
                SetProperty(ref _NewProjectMethod, value);
            }
        }

        private IOpenProjectMethod _OpenProjectMethod;
        [Import]
        public IOpenProjectMethod OpenProjectMethod
        {
            get
            {
                return _OpenProjectMethod;
            }
            protected set
            {
                SetProperty(ref _OpenProjectMethod, value);
            }
        }

        [Import]
        protected IFileNotFoundViewModel FileNotFoundViewModel;
        [Import]
        protected IFileVersionUpgradeViewModel FileVersionUpgradeViewModel;
        [Import]
        protected IFileVersionIncompatibleViewModel FileVersionIncompatibleViewModel;

        private ISaveProjectMethod _SaveProjectMethod;
        [Import]
        public ISaveProjectMethod SaveProjectMethod
        {
            get
            {
                return _SaveProjectMethod;
            }
            protected set
            {
                SetProperty(ref _SaveProjectMethod, value);
            }
        }
        private ISaveProjectAsMethod _ExitMethod;
        [Import]
        public ISaveProjectAsMethod ExitMethod
        {
            get
            {
                return _ExitMethod;
            }
            set
            {
                SetProperty(ref _ExitMethod, value);
            }
        }

        /// <summary>
        /// Setting a non-null value opens that project's file at once, so selecting an entry in a
        /// bound recent-project list acts as the open action; setting null only clears the
        /// selection.
        /// </summary>
        private RecentProjectInfo _SelectedProject;
        public RecentProjectInfo SelectedProject
        {
            get
            {
                return _SelectedProject;
            }
            set
            {
                SetProperty(ref _SelectedProject, value);
                if (value != null)
                    OpenProject(_SelectedProject.FilePath);
            }
        }

        public ICommand NewProjectCommand { get; private set; }

        public ICommand BrowseFilesCommand { get; private set; }

        public ICommand SelectProjectByNumberCommand { get; private set; }

        protected ParentScreenViewModel()
            :base()
        {
            SelectProjectByNumberCommand = new RelayCommand(SelectProjectByNumber);
            NewProjectCommand = new RelayCommand(p => { NewProject(); });
            BrowseFilesCommand = new RelayCommand(p => { BrowseFiles(); });
        }

        /// <summary>
        /// Raises a change notification for RecentProjects so that bound views re-read the recent
        /// list each time the screen initializes.
        /// </summary>
        public override bool Initialize()
        {
            FirePropertyChanged("RecentProjects");
            return base.Initialize();
        }

        /// <summary>
        /// The dialog is shown only when the app domain holds a ProjectDirectory entry, which is
        /// also used as InitialDirectory; otherwise nothing happens. A chosen file that does not
        /// end in .lwe or .lwx (ignoring case) is blanked, and OpenProject then shows the
        /// file-not-found popup for the empty path. Cancelling the dialog opens nothing.
        /// </summary>
        protected void BrowseFiles()
        {
            String resultingFile = string.Empty;

            if (AppDomain.CurrentDomain.GetData("ProjectDirectory") != null)
            {
                var openFileDialog = new Microsoft.Win32.OpenFileDialog
                {
                    Title = "Select a project to open",
                    FileName = "*.lwx; *.lwe",
                    FilterIndex = 1,
                    DefaultExt = ".lwx",
                    InitialDirectory = AppDomain.CurrentDomain.GetData("ProjectDirectory").ToString(),
                };

                if (openFileDialog.ShowDialog() == true)
                {
                    resultingFile = openFileDialog.FileName;
                    if (resultingFile != "")
                    {
                        if (!(resultingFile.EndsWith(".lwe", StringComparison.OrdinalIgnoreCase) || resultingFile.EndsWith(".lwx", StringComparison.OrdinalIgnoreCase)))
                        {
                            resultingFile = String.Empty;
                        }
                    }
                    OpenProject(resultingFile);
                }
            }
        }

        /// <summary>
        /// On the page-navigation screen the user is first asked whether to save. Any other screen
        /// goes straight to the new-project prompt by calling the prompt's closed handler directly
        /// with true.
        /// </summary>
        private void NewProject()
        {
            if (this is IPageNavigationViewModel)
            {
                // Removing the handler before adding it leaves a single subscription, even if
                // NewProject runs again before the prompt closes.
                SaveProjectPromptViewModel.PopupClosed -= SaveProjectPromptViewModel_PopupClosed;
                SaveProjectPromptViewModel.PopupClosed += SaveProjectPromptViewModel_PopupClosed;
                ApplicationViewModel.ChangePopup(SaveProjectPromptViewModel);
            }
            else
                SaveProjectPromptViewModel_PopupClosed(this, true);
        }

        /// <summary>
        /// The handler unsubscribes first so that a later close of the same prompt does not restart
        /// this flow. A true result shows the new-project prompt next; false closes the file popup
        /// and ends the flow.
        /// </summary>
        protected void SaveProjectPromptViewModel_PopupClosed(object sender, bool e)
        {
            SaveProjectPromptViewModel.PopupClosed -= SaveProjectPromptViewModel_PopupClosed;
            if (e)
            {
                NewProjectPromptViewModel.PopupClosed -= NewProjectPromptViewModel_PopupClosed;
                NewProjectPromptViewModel.PopupClosed += NewProjectPromptViewModel_PopupClosed;
                ApplicationViewModel.ChangePopup(NewProjectPromptViewModel);
            }
            else
            {
                FilePopUpOpen = false;
            }
        }

        /// <summary>
        /// Receives the chosen controller, communication, load and voltage types and queues the
        /// asynchronous project creation with them; the created handler is subscribed first so that
        /// it receives the completion.
        /// </summary>
        protected void NewProjectPromptViewModel_PopupClosed(object sender, Tuple<ControllerTypes, CommunicationTypes, AxisInfo.LoadTypes, VoltageTypes> type)
        {
            NewProjectPromptViewModel.PopupClosed -= NewProjectPromptViewModel_PopupClosed;
            NewProjectMethod.NewProjectCreated -= NewProjectMethod_NewProjectCreated;
            NewProjectMethod.NewProjectCreated += NewProjectMethod_NewProjectCreated;
            NewProjectMethod.Enqueue(type);
        }

        /// <summary>
        /// Virtual so that derived screens can add steps after creation; the base handler
        /// unsubscribes itself and closes the file popup.
        /// </summary>
        protected virtual void NewProjectMethod_NewProjectCreated(object sender, EventArgs e)
        {
            NewProjectMethod.NewProjectCreated -= NewProjectMethod_NewProjectCreated;
            FilePopUpOpen = false;
        }

        /// <summary>
        /// Acts only while the file popup is open and only on string parameters; for example, "2"
        /// opens the recent project whose Position is 2. A non-numeric string makes Convert.ToInt32
        /// throw, and a number with no matching entry makes FirstOrDefault return null, so reading
        /// FilePath throws; both are caught and logged as warnings.
        /// </summary>
        protected void SelectProjectByNumber(object number)
        {
            if (FilePopUpOpen && number is string)
                try
                {
                    var num = Convert.ToInt32(number);
                    OpenProject(Project.RecentProjects.FirstOrDefault(rp => rp.Position == num).FilePath);
                }
                catch (Exception ex)
                {
                    EventLog.LogWarn("Input argument invalid, {0}", ex);
                }
        }

        /// <summary>
        /// A null, empty or nonexistent path shows the file-not-found popup and logs a warning. For
        /// an existing file, the result and prompt handlers are subscribed again and the path is
        /// stored. If a project is already active, the save prompt is shown; otherwise the prompt
        /// is skipped by calling its closed handler with true.
        /// </summary>
        protected virtual void OpenProject(string projectToOpen)
        {
            if (!String.IsNullOrEmpty(projectToOpen) && System.IO.File.Exists(projectToOpen))
            {
                OpenProjectMethod.ProjectOpened -= OpenProjectMethod_ProjectOpened;
                OpenProjectMethod.ProjectOpened += OpenProjectMethod_ProjectOpened;
                OpenProjectMethod.InvalidProjectVersion -= OpenProjectMethod_InvalidProject;
                OpenProjectMethod.InvalidProjectVersion += OpenProjectMethod_InvalidProject;
                SaveProjectPromptViewModel.PopupClosed -= SaveProjectPromptAfterOpenCalled_PopupClosed;
                SaveProjectPromptViewModel.PopupClosed += SaveProjectPromptAfterOpenCalled_PopupClosed;

                projectToBeOpened = projectToOpen;

                if (Project.ActiveProject != null)
                    ApplicationViewModel.ChangePopup(SaveProjectPromptViewModel);
                else
                    SaveProjectPromptAfterOpenCalled_PopupClosed(this, true);
            }
            else
            {
                ApplicationViewModel.ChangePopup(FileNotFoundViewModel);
                EventLog.LogWarn("Must open project with valid file path: {0}", projectToOpen);
            }
        }
        /// <summary>
        /// Queues the stored path when the prompt answers true; false abandons the open and closes
        /// the file popup.
        /// </summary>
        protected void SaveProjectPromptAfterOpenCalled_PopupClosed(object sender, bool e)
        {
            SaveProjectPromptViewModel.PopupClosed -= SaveProjectPromptAfterOpenCalled_PopupClosed;
            if (e)
            {
                if (!String.IsNullOrEmpty(projectToBeOpened))
                    OpenProjectMethod.Enqueue(projectToBeOpened);
            }
            else
            {
                FilePopUpOpen = false;
            }
        }

        /// <summary>
        /// e is the file version reported by the open operation. When it differs from the loaded
        /// project's FileVersion, the upgrade popup shows e as the original version and FileVersion
        /// as the updated one. Project.ActiveProject must be set when this runs.
        /// </summary>
        protected virtual void OpenProjectMethod_ProjectOpened(object sender, int e)
        {
            OpenProjectMethod.ProjectOpened -= OpenProjectMethod_ProjectOpened;
            FilePopUpOpen = false;
            FirePropertyChanged("RecentProjects");

            if (Project.ActiveProject.FileVersion != e)
            {
                FileVersionUpgradeViewModel.OriginalVersion = e;
                FileVersionUpgradeViewModel.UpdatedVersion = Project.ActiveProject.FileVersion;
                ApplicationViewModel.ChangePopup(FileVersionUpgradeViewModel);
            }
        }

        /// <summary>
        /// Shows the incompatible-version popup with the version number it receives and removes its
        /// own subscription.
        /// </summary>
        protected virtual void OpenProjectMethod_InvalidProject(object sender, int e)
        {
            OpenProjectMethod.InvalidProjectVersion -= OpenProjectMethod_InvalidProject;
            FileVersionIncompatibleViewModel.FileVersion = e;
            ApplicationViewModel.ChangePopup(FileVersionIncompatibleViewModel);
        }
    }
}
