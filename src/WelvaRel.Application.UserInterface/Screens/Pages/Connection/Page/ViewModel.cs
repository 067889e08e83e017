/*
 * Hosts the connection page and switches it among the connect, upload, download and reboot
 * sub-pages. Each switch command is disabled while its own sub-page is active. The next and
 * previous methods walk the order connect, upload, download by running those commands, and
 * Initialize decides which sub-page to show when the page is entered.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using GaltaLix;
using WelvaRel.Application.UserInterface.Screens.Pages.Configure.Reboot;
using WelvaRel.UserInterface;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Connection.Page
{
    [Export]
    public class ViewModel : PageViewModel
    {
        #region Imports

        [Import]
        protected IConnectViewModel ConnectViewModel;
        [Import]
        protected IUploadViewModel UploadViewModel;
        [Import]
        protected IDownloadViewModel DownloadViewModel;
        [Import]
        protected Configure.Reboot.ViewModel RebootViewModel;
        #endregion // Imports

        #region Commands
        public ICommand ConnectSubPageCommand { get; protected set; }
        public ICommand UploadSubPageCommand { get; protected set; }
        public ICommand DownloadSubPageCommand { get; protected set; }
        public ICommand RebootCommand { get; protected set; }
        #endregion // Commands

        #region Constructors

        public ViewModel()
            : base()
        {
            // The guards test interfaces, so whichever implementation is active disables the
            // command for its own sub-page.
            ConnectSubPageCommand = new RelayCommand(p => ChangeSubPage(ConnectViewModel),
                c => !(ActiveSubPage is IConnectViewModel));
            UploadSubPageCommand = new RelayCommand(p => ChangeSubPage(UploadViewModel),
                c => !(ActiveSubPage is IUploadViewModel));
            DownloadSubPageCommand = new RelayCommand(p => ChangeSubPage(DownloadViewModel),
                c => !(ActiveSubPage is IDownloadViewModel));
            RebootCommand = new RelayCommand(p => ChangeSubPage(RebootViewModel),
                c => !(ActiveSubPage is Configure.Reboot.ViewModel));
        }
        #endregion // Constructors

        #region Methods
        /// <summary>
        /// With neither an active nor a requested sub-page it opens connect, and with only an
        /// active one it re-enters that one. A requested sub-page goes to the base class, and the
        /// method returns true in all three cases.
        /// </summary>
        public override bool Initialize(ISubPageViewModel nextSubPage)
        {
            if (ActiveSubPage == null && nextSubPage == null)
            {
                ChangeSubPage(ConnectViewModel);
            }
            else if (nextSubPage == null)
            {
                ChangeSubPage(ActiveSubPage);
            }
            else
            {
                base.Initialize(nextSubPage);
            }
            return true;
        }

        /// <summary>
        /// Connect leads to upload and upload to download; on download or reboot nothing happens.
        /// </summary>
        public override void ChangeToNextSubPage()
        {
            // These checks use the concrete view model types, while the command guards test
            // interfaces.
            if (ActiveSubPage is Connect.ViewModel)
            {
                UploadSubPageCommand.Execute(null);
            }
            else if (ActiveSubPage is Upload.ViewModel)
            {
                DownloadSubPageCommand.Execute(null);
            }
        }

        /// <summary>
        /// Download goes back to upload and upload back to connect; on connect or reboot nothing
        /// happens.
        /// </summary>
        public override void ChangeToPreviousSubPage()
        {
            if (ActiveSubPage is Upload.ViewModel)
            {
                ConnectSubPageCommand.Execute(null);
            }
            else if (ActiveSubPage is Download.ViewModel)
            {
                UploadSubPageCommand.Execute(null);
            }
        }
        #endregion //Methods
    } // class ViewModel
} // namespace
