/*
 * View model for a prompt that offers to save the project before going on. Saving queues the
 * imported save method and closes the popup at once; PopupClosed with true is raised later, by the
 * method's ProjectSaved event. Continuing without saving closes the popup and raises true right
 * away, and cancelling closes it and raises false.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using WelvaRel.AsyncMethods.FileManagementCommunication;
using WelvaRel.UserInterface.Popups;
using GaltaLix;
using GaltaLix.Events;

namespace WelvaRel.Application.UserInterface.Screens.Popups.SaveProjectPrompt
{
    [Export]
    public class ViewModel : PopupViewModel, ISaveProjectPromptViewModel
    {
        #region Public Events
        public event EventHandler<Boolean> PopupClosed;
        #endregion Public Events

        #region Public Properties
        private ISaveProjectMethod _SaveProjectMethod;

        [Import]
        public ISaveProjectMethod SaveProjectMethod
        {
            get { return _SaveProjectMethod; }
            protected set { SetProperty(ref _SaveProjectMethod, value); }
        }

        public ICommand SaveProjectCommand { get; private set; }
        public ICommand ContinueWithoutSavingCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }
        #endregion Public Properties

        #region Constructors
        public ViewModel()
        {
            SaveProjectCommand = new RelayCommand(p =>
            {
                SaveProject();
            });

            ContinueWithoutSavingCommand = new RelayCommand(p =>
            {
                ContinueWithoutSaving();
            });

            CancelCommand = new RelayCommand(p =>
            {
                CloseCurrentPopup();

                this.FireEvent(PopupClosed, false);
            });
        }
        #endregion Constructors

        private void SaveProject()
        {
            // Removing the handler before adding it leaves exactly one subscription even if Save
            // runs twice before ProjectSaved arrives, so PopupClosed is not raised twice.
            SaveProjectMethod.ProjectSaved -= SaveProjectMethod_ProjectSaved;
            SaveProjectMethod.ProjectSaved += SaveProjectMethod_ProjectSaved;
            // The popup closes right after the save is queued; PopupClosed is raised only by
            // SaveProjectMethod_ProjectSaved, not here.
            SaveProjectMethod.Enqueue();
            CloseCurrentPopup();          
        }

        private void ContinueWithoutSaving()
        {
            CloseCurrentPopup();

            this.FireEvent(PopupClosed, true);
        }

        private void SaveProjectMethod_ProjectSaved(object sender, EventArgs e)
        {
            // Unsubscribes on the first notice, so a later save through the same method object
            // does not raise this popup's event again.
            SaveProjectMethod.ProjectSaved -= SaveProjectMethod_ProjectSaved;
            this.FireEvent(PopupClosed, true);
        }

    }
}
