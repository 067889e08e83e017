/*
 * Base for popup view models: it receives the application view model through an MEF import and
 * gives each popup a ClosePopupCommand that calls CloseCurrentPopup. CloseCurrentPopup asks the
 * application view model to close the popup. Subclasses may replace the command or override the
 * method.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using GaltaLix;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Popups
{
    public abstract class PopupViewModel : ScreenViewModel, IPopupViewModel
    {
        private IApplicationViewModel _ApplicationViewModel;

        [Import]
        public IApplicationViewModel ApplicationViewModel
        {
            get { return _ApplicationViewModel; }
            protected set { SetProperty(ref _ApplicationViewModel, value); }
        }

        public ICommand ClosePopupCommand { get; protected set; }

        public PopupViewModel()
        {
            //Initialize the commands
            ClosePopupCommand = new RelayCommand(p =>
            {
                CloseCurrentPopup();
            });
        }

        /// <summary>
        /// ApplicationViewModel stays null until composition fills the import, so calling this
        /// before then fails.
        /// </summary>
        protected virtual void CloseCurrentPopup()
        {
            ApplicationViewModel.ClosePopup();
        }
    }
}
