/*
 * View model for a prompt that asks whether to go on sending. The continue and cancel commands
 * both close the popup, then raise PopupClosed with true or false. If SendDontShowPrompt is set,
 * either answer also raises ISendDontShowPrompt with true.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using GaltaLix;
using GaltaLix.Events;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Popups.ServoPackPnBackUpPrompt
{
    [Export]
    public class ViewModel : PopupViewModel, IServoPackPnBackUpPromptViewModel
    {
        #region Public Events
        public event EventHandler<Boolean> PopupClosed;
        public event EventHandler<Boolean> ISendDontShowPrompt;
        #endregion Public Events

        #region Private Variables
        public Boolean _SendDontShowPrompt;
        #endregion Private Variables

        #region Public Properties
        public ICommand ContinueSendingCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Read only when one of the two commands runs, so changing it while the popup is open has
        /// no effect until the user answers.
        /// </summary>
        public Boolean SendDontShowPrompt
        {
            get { return _SendDontShowPrompt; }
            set { SetProperty(ref _SendDontShowPrompt, value); }
        }
        #endregion Public Properties

        #region Constructors
        public ViewModel()
        {
            ContinueSendingCommand = new RelayCommand(p =>
            {
                ContinueSending();
            });

            // Differs from ContinueSending only in passing false; the don't-show choice is
            // reported either way.
            CancelCommand = new RelayCommand(p =>
            {
                CloseCurrentPopup();

                this.FireEvent(PopupClosed, false);

                if (SendDontShowPrompt)
                {
                    this.FireEvent(ISendDontShowPrompt, true);
                }
            });
        }
        #endregion Constructors

        private void ContinueSending()
        {
            CloseCurrentPopup();
            this.FireEvent(PopupClosed, true);

            // ISendDontShowPrompt carries only true; with the box unticked no second event is
            // raised.
            if (SendDontShowPrompt)
            {
                this.FireEvent(ISendDontShowPrompt, true);
            }
        }
    }
}
