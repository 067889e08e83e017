/*
 * MEF-exported parent screen that holds one active page out of five imported page view models and
 * switches between them through commands. Each page command treats its parameter as an optional
 * sub-page to open, and its can-execute check disables it while a page of that type is already
 * active. ChangePage deinitializes the outgoing page before the incoming page is initialized with
 * the requested sub-page. File menu commands toggle popup flags and queue save operations. After a
 * project opens, the screen jumps to the connection page with the connect sub-page active.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;

using GaltaLix;

using WelvaRel.Application.UserInterface.Screens.Pages.Configure.Page;
using WelvaRel.Application.UserInterface.Screens.Pages.Connection.Connect;
using WelvaRel.Application.UserInterface.Screens.Pages.Connection.Page;
using WelvaRel.Application.UserInterface.Screens.Pages.Monitor.Page;
using WelvaRel.Application.UserInterface.Screens.Pages.TestRun.Page;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.FileManagementCommunication;
using WelvaRel.UserInterface;

namespace WelvaRel.Application.UserInterface.Screens.ParentScreens.PageNavigation
{
    [Export]
    public class ViewModel : ParentScreenViewModel, IPageNavigationViewModel
    {
        private IPageViewModel _ActivePage;
        /// <summary>
        /// Page view models supplied by MEF composition; each field holds one instance, so a page
        /// is reinitialized rather than recreated when it is visited again.
        /// </summary>
        [Import]
        protected WelvaRel.Application.UserInterface.Screens.Pages.Connection.Page.ViewModel ConnectionPageViewModel;
        [Import]
        protected WelvaRel.Application.UserInterface.Screens.Pages.Configure.Page.ViewModel ConfigurePageViewModel;
        [Import]
        protected ISequencePageViewModel SequencePageViewModel;
        [Import]
        protected WelvaRel.Application.UserInterface.Screens.Pages.TestRun.Page.ViewModel TestRunPageViewModel;
        [Import]
        protected WelvaRel.Application.UserInterface.Screens.Pages.Monitor.Page.ViewModel MonitorPageViewModel;

        /// <summary>
        /// Sub-page that is opened on the connection page after a project has been opened.
        /// </summary>
        [Import]
        protected WelvaRel.Application.UserInterface.Screens.Pages.Connection.Connect.ViewModel ConnectSubPageViewModel;

        public IPageViewModel ActivePage
        {
            get
            {
                return _ActivePage;
            }
            protected set
            {
                SetProperty(ref _ActivePage, value);
            }
        }

        private ISaveProjectAsMethod _SaveProjectAsMethod;
        [Import]
        public ISaveProjectAsMethod SaveProjectAsMethod
        {
            get
            {
                return _SaveProjectAsMethod;
            }
            set
            {
                SetProperty(ref _SaveProjectAsMethod, value);
            }
        }

        /// <summary>
        /// Bound flag for the properties menu; code in this class sets it only to true, through
        /// PropertiesMenuCommand.
        /// </summary>
        private bool _PropertiesMenuOpen;
        public bool PropertiesMenuOpen
        {
            get
            {
                return _PropertiesMenuOpen;
            }
            set
            {
                SetProperty(ref _PropertiesMenuOpen, value);
            }
        }

        public ICommand FilePopUpCommand { get; private set; }

        public ICommand CloseFilePopUpCommand { get; private set; }

        public ICommand PropertiesMenuCommand { get; private set; }

        public ICommand SaveProjectCommand { get; private set; }

        public ICommand SaveProjectAsCommand { get; private set; }

        public ICommand ExitCommand { get; private set; }

        public ICommand ConnectionPageCommand { get; private set; }

        public ICommand ConfigurePageCommand {get; private set;}

        public ICommand SequencePageCommand { get; private set; }

        public ICommand TestRunPageCommand { get; private set; }

        public ICommand MonitorPageCommand { get; private set; }

        /// <summary>
        /// The command lambdas read the imported fields when they execute, not when they are built,
        /// so they can be created here before MEF composition fills those fields.
        /// </summary>
        public ViewModel()
            : base()
        {
            FilePopUpCommand = new RelayCommand(p => { OpenFilePopUp(); });
            CloseFilePopUpCommand = new RelayCommand(p => { CloseFilePopUp(); });
            PropertiesMenuCommand = new RelayCommand(p => { OpenPropertiesMenu(); });
            // Closes the file popup before queueing the save, while SaveProjectAsCommand queues
            // its save without touching the popup; SaveProjectMethod is inherited from
            // ParentScreenViewModel.
            SaveProjectCommand = new RelayCommand(p => { CloseFilePopUp(); SaveProjectMethod.Enqueue(); });
            SaveProjectAsCommand = new RelayCommand(p => { SaveProjectAsMethod.Enqueue(); });
            ExitCommand = new RelayCommand(p => { ExitApplication(); });
            // A parameter that is a sub-page view model becomes the sub-page to open; any other
            // parameter turns into null, and the page then opens without a sub-page change.
            // Can-execute is false while the active page already has that type, so selecting the
            // current page again cannot reinitialize it.
            ConnectionPageCommand = new RelayCommand(p => { ChangePage(ConnectionPageViewModel, p as ISubPageViewModel); }, c => !(ActivePage is WelvaRel.Application.UserInterface.Screens.Pages.Connection.Page.ViewModel));
            ConfigurePageCommand = new RelayCommand(p => { ChangePage(ConfigurePageViewModel, p as ISubPageViewModel); }, c => !(ActivePage is WelvaRel.Application.UserInterface.Screens.Pages.Configure.Page.ViewModel));
            SequencePageCommand = new RelayCommand(p => { ChangePage(SequencePageViewModel, p as ISubPageViewModel); }, c => !(ActivePage is ISequencePageViewModel));
            TestRunPageCommand = new RelayCommand(p => { ChangePage(TestRunPageViewModel, p as ISubPageViewModel); }, c => !(ActivePage is WelvaRel.Application.UserInterface.Screens.Pages.TestRun.Page.ViewModel));
            MonitorPageCommand = new RelayCommand(p => { ChangePage(MonitorPageViewModel, p as ISubPageViewModel); }, c => !(ActivePage is WelvaRel.Application.UserInterface.Screens.Pages.Monitor.Page.ViewModel));
        }

        /// <summary>
        /// The connection page is opened only on the first initialization; later initializations
        /// keep whichever page was active.
        /// </summary>
        public override bool Initialize()
        {
            if (ActivePage == null)
                ChangePage(ConnectionPageViewModel);
            return base.Initialize();
        }

        /// <summary>
        /// The outgoing page is deinitialized before the new page is assigned and initialized with
        /// nextSubPage; a null nextPage only deinitializes the current page and leaves ActivePage
        /// pointing at it.
        /// </summary>
        private void ChangePage(IPageViewModel nextPage, ISubPageViewModel nextSubPage = null)
        {
            if (ActivePage != null)
                ActivePage.Deinitialize();
            if (nextPage != null)
            {
                ActivePage = nextPage;
                ActivePage.Initialize(nextSubPage);
            }
        }

        private void OpenFilePopUp()
        {
            FilePopUpOpen = true;
        }

        private void CloseFilePopUp()
        {
            FilePopUpOpen = false;
        }

        private void OpenPropertiesMenu()
        {
            PropertiesMenuOpen = true;
        }

        /// <summary>
        /// After the base handler has closed the popup and possibly shown the version-upgrade
        /// popup, the screen moves to the connection page with the connect sub-page active.
        /// </summary>
        protected override void OpenProjectMethod_ProjectOpened(object sender, int e)
        {
            base.OpenProjectMethod_ProjectOpened(sender, e);
            FilePopUpOpen = false;
            ChangePage(ConnectionPageViewModel, ConnectSubPageViewModel);
        }


        /// <summary>
        /// Closes the application's main window; what happens to the process after that depends on
        /// the WPF application's shutdown settings.
        /// </summary>
        private void ExitApplication()
        {
            System.Windows.Application.Current.MainWindow.Close();
        }
    }
}
