/*
 * Two-button popup that reports the user's choice through OptionSelected: ContinueCommand raises
 * it with true and CancelCommand with false. Both commands close the popup before firing, so
 * handlers run after it is closed.
 */
using System;
using System.Windows.Input;
using System.ComponentModel.Composition;
using GaltaLix;
using GaltaLix.Events;
using GaltaLix.Logging;
using WelvaRel;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Popups.DataWarningPrompt
{
	[Export]
    public class ViewModel : PopupViewModel, IDataWarningPromptViewModel
    {
		//Commands
		#region Commands

		public ICommand ContinueCommand { get; private set; }
		public ICommand CancelCommand { get; private set; }

        #endregion

        #region Construction

        public ViewModel()
        {
			ContinueCommand = new RelayCommand((p) =>
			{
				CloseCurrentPopup();
				EventHelper.FireEvent(this, OptionSelected, true);
			});

			CancelCommand = new RelayCommand((p) =>
			{
				CloseCurrentPopup();
				EventHelper.FireEvent(this, OptionSelected, false);
			});
        }

        #endregion

        #region IViewModel Events

        /// <summary>
        /// Attach before the popup is shown. EventHelper.FireEvent raises it with this view model
        /// as sender.
        /// </summary>
        public event EventHandler<bool> OptionSelected;

        #endregion
    }
}
