/*
 * Popup view model whose one extra command queues the imported save-as method and then closes the
 * popup; nothing here waits for the save or reports its result.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using WelvaRel.AsyncMethods.FileManagementCommunication;
using WelvaRel.UserInterface.Popups;
using GaltaLix;

namespace WelvaRel.Application.UserInterface.Screens.Popups.UploadSuccessful
{
    [Export]
    public class ViewModel : PopupViewModel, IUploadSuccessfulViewModel
    {
        private ISaveProjectAsMethod _SaveProjectAsMethod;

        [Import]
        public ISaveProjectAsMethod SaveProjectAsMethod
        {
            get { return _SaveProjectAsMethod; }
            protected set { SetProperty(ref _SaveProjectAsMethod, value); }
        }

        /// <summary>
        /// The inherited ClosePopupCommand stays available and closes the popup without queuing a
        /// save.
        /// </summary>
        public ICommand SaveProjectNowCommand { get; private set; }

        public ViewModel()
        {
            SaveProjectNowCommand = new RelayCommand(p =>
            {
                SaveNow();
            });
        }

        private void SaveNow()
        {
            SaveProjectAsMethod.Enqueue();
            CloseCurrentPopup();
        }
    }
}
