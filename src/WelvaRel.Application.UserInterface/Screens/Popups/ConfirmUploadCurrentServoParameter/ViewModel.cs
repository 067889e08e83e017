/*
 * Popup whose ImportNowCommand queues the imported create-current-parameter method and waits for
 * its ImportComplete event. On a true result the handler closes this popup and opens the
 * upload-successful popup. On false the popup stays open. The handler is attached for each run and
 * detached when it fires.
 */
using GaltaLix;
using WelvaRel.AsyncMethods.Connection;
using WelvaRel.IndexerCommunication;
using WelvaRel.UserInterface.Popups;
using System.ComponentModel.Composition;

namespace WelvaRel.Application.UserInterface.Screens.Popups.ConfirmUploadCurrentServoParameter
{
    [Export]
    public class ViewModel : PopupViewModel
    {
        #region IndexerEngine Property

        private IEngineProperties _IndexerEngine;
        [Import]
        public IEngineProperties IndexerEngine
        {
            get { return _IndexerEngine; }
            private set { SetProperty(ref _IndexerEngine, value); }
        }

        #endregion

        #region UploadSuccessfulViewModel Property
        [Import]
        protected IUploadSuccessfulViewModel UploadSuccessfulViewModel;
        #endregion

        #region CreateCurrentParamMethod Property

        private ICreateCurrentParamMethod _CreateCurrentParamMethod;
        [Import]
        public ICreateCurrentParamMethod CreateCurrentParamMethod
        {
            get { return _CreateCurrentParamMethod; }
            protected set { SetProperty(ref _CreateCurrentParamMethod, value); }
        }

        #endregion

        #region Commands
        public System.Windows.Input.ICommand ImportNowCommand { get; private set; }

        #endregion

        public ViewModel()
        {
            ImportNowCommand = new RelayCommand(p => ImportNow());
        }


        /// <summary>
        /// Removing the handler before adding it keeps exactly one subscription, even if the
        /// command is pressed again before an earlier import completes. Subscribing happens before
        /// the enqueue so that the completion can be heard.
        /// </summary>
        private void ImportNow()
        {            
            CreateCurrentParamMethod.ImportComplete -= CurrentDriveParameter_ImportComplete;
            CreateCurrentParamMethod.ImportComplete += CurrentDriveParameter_ImportComplete;
            CreateCurrentParamMethod.Enqueue();
        }

        /// <summary>
        /// Unsubscribes first, so a later import started elsewhere does not drive this popup's
        /// navigation. A false result shows nothing new.
        /// </summary>
        private void CurrentDriveParameter_ImportComplete(object sender, bool e)
        {
            CreateCurrentParamMethod.ImportComplete -= CurrentDriveParameter_ImportComplete;
            if (e)
            {
                CloseCurrentPopup();                
                ApplicationViewModel.ChangePopup(UploadSuccessfulViewModel);                
            }
        }        
    }
}
