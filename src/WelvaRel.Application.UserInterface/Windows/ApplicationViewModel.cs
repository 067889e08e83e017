using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows.Input;

using GaltaLix;
using GaltaLix.Events;
using GaltaLix.Threading;

using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Windows
{
    /// <summary>
    /// The main window's view model: the screen shown and the popup over it. Calls from other
    /// threads, such as the async methods' result events, are run on the user interface thread.
    /// </summary>
    [Export]
    public class ApplicationViewModel : NotifyPropertyChanged, IApplicationViewModel
    {
        [Import]
        protected Screens.ParentScreens.PageNavigation.ViewModel PageNavigationViewModel;

        private IScreenViewModel _CurrentScreen;
        public IScreenViewModel CurrentScreen
        {
            get { return _CurrentScreen; }
            private set { SetProperty(ref _CurrentScreen, value); }
        }

        private IPopupViewModel _CurrentPopup;
        public IPopupViewModel CurrentPopup
        {
            get { return _CurrentPopup; }
            private set
            {
                SetProperty(ref _CurrentPopup, value);
                FirePropertyChanged("IsPopupOpen");
            }
        }

        public bool IsPopupOpen
        {
            get { return CurrentPopup != null; }
        }

        public event EventHandler<bool> PopupDisplayPropertyChanged;

        public ICommand OpenHelpFileCommand { get; private set; }

        public ICommand SwitchToConnectionScreenCommand { get; private set; }

        public ApplicationViewModel()
        {
            // The parameter is the help file's path or address, opened with its default program.
            OpenHelpFileCommand = new RelayCommand(p => Process.Start(new ProcessStartInfo(p.ToString())));
            SwitchToConnectionScreenCommand = new RelayCommand(p => SwitchToConnectionScreen());
        }

        public void ChangeScreen(IScreenViewModel screen)
        {
            UiThread.Run(() =>
            {
                if (CurrentScreen != null)
                    CurrentScreen.Deinitialize();
                screen.Initialize();
                CurrentScreen = screen;
            });
        }

        /// <summary>
        /// A popup still shown is closed first, so each popup gets its closing event.
        /// </summary>
        public void ChangePopup(IPopupViewModel popup)
        {
            UiThread.Run(() =>
            {
                ClosePopup();
                popup.Initialize();
                CurrentPopup = popup;
                EventHelper.FireEvent(this, PopupDisplayPropertyChanged, true);
            });
        }

        /// <summary>
        /// CurrentPopup is cleared after the closing event, unless a handler of that event opened
        /// another popup.
        /// </summary>
        public void ClosePopup()
        {
            UiThread.Run(() =>
            {
                var closingPopup = CurrentPopup;
                if (closingPopup == null)
                    return;
                closingPopup.Deinitialize();
                EventHelper.FireEvent(this, PopupDisplayPropertyChanged, false);
                if (CurrentPopup == closingPopup)
                    CurrentPopup = null;
            });
        }

        private void SwitchToConnectionScreen()
        {
            if (CurrentScreen != PageNavigationViewModel)
                ChangeScreen(PageNavigationViewModel);
            if (PageNavigationViewModel.ConnectionPageCommand.CanExecute(null))
                PageNavigationViewModel.ConnectionPageCommand.Execute(null);
        }
    }
}
