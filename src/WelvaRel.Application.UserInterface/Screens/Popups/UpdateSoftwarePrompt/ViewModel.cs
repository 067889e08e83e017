/*
 * View model for a prompt that asks whether to go on updating. The continue and cancel commands
 * both close the popup, then raise PopupClosed with true or false. If UpdateDontShowPrompt is set,
 * either answer also raises IUpdateDontShowPrompt with true.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using GaltaLix;
using GaltaLix.Events;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Popups.UpdateSoftwarePrompt
{
    [Export]
    public class ViewModel : PopupViewModel, IUpdateSoftwarePromptViewModel
    {
        #region Public Events
        public event EventHandler<Boolean> PopupClosed;
        public event EventHandler<Boolean> IUpdateDontShowPrompt;
        #endregion Public Events

        #region Private Variables
        public Boolean _UpdateDontShowPrompt;
        #endregion Private Variables

        #region Public Properties
        public ICommand ContinueUpdateCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Read only when one of the two commands runs, so changing it while the popup is open has
        /// no effect until the user answers.
        /// </summary>
        public Boolean UpdateDontShowPrompt
        {
            get { return _UpdateDontShowPrompt; }
            set { SetProperty(ref _UpdateDontShowPrompt, value); }
        }
		#endregion Public Properties

		#region Constructors
        public ViewModel()
        {
            ContinueUpdateCommand = new RelayCommand(p =>
            {
                ContinueUpdating();
            });

            // Differs from ContinueUpdating only in passing false; the don't-show choice is
            // reported either way.
            CancelCommand = new RelayCommand(p =>
            {
                CloseCurrentPopup();

                this.FireEvent(PopupClosed, false);

                if (UpdateDontShowPrompt)
                {
                    this.FireEvent(IUpdateDontShowPrompt, true);
                }
            });
        }
        #endregion Constructors

        private void ContinueUpdating()
        {
            CloseCurrentPopup();
            this.FireEvent(PopupClosed, true);

            // IUpdateDontShowPrompt carries only true; with the box unticked no second event is
            // raised.
            if (UpdateDontShowPrompt)
            {
                this.FireEvent(IUpdateDontShowPrompt, true);
            }
        }
    }
}
