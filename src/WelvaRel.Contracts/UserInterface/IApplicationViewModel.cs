using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.UserInterface
{
    /// <summary>
    /// The main window's view model: the screen shown and the popup over it. It may be called from
    /// any thread.
    /// </summary>
    [InheritedExport]
    public interface IApplicationViewModel
    {
        /// <summary>
        /// The popup shown, or null. While PopupDisplayPropertyChanged reports false it is still
        /// the popup that is closing.
        /// </summary>
        IPopupViewModel CurrentPopup { get; }

        /// <summary>
        /// Raised with true when a popup opens and with false when it closes.
        /// </summary>
        event EventHandler<bool> PopupDisplayPropertyChanged;

        /// <summary>
        /// Takes the path or address of a help file to open.
        /// </summary>
        ICommand OpenHelpFileCommand { get; }

        /// <summary>
        /// Shows the connection page.
        /// </summary>
        ICommand SwitchToConnectionScreenCommand { get; }

        void ChangeScreen(IScreenViewModel screen);

        /// <summary>
        /// Initializes the popup and shows it in place of any popup shown.
        /// </summary>
        void ChangePopup(IPopupViewModel popup);

        void ClosePopup();
    }
}
