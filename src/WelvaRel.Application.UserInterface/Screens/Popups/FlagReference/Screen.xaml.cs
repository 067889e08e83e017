/*
 * Handles the flag list popup. A double-click accepts the selected flag by closing the popup,
 * unless the flag lies in a range the calling slot may not use; in that case the previous flag is
 * restored and the popup stays open. The allowed ranges depend on the view model's CallerButton
 * and on whether the project's controller type is Indexer. The assembly attribute opens internal
 * members to the named unit test assembly.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("WelvaRel.Application.UnitTests.Enduring")]
namespace WelvaRel.Application.UserInterface.Screens.Popups.FlagReference
{
    /// <summary>
    /// Interaction logic for Screen.xaml
    /// </summary>
    public partial class Screen : UserControl
    {
        public Screen()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Event listener for the listbox double click.
        /// </summary>
        private void FlagReferenceDoubleClick(object sender, MouseButtonEventArgs e)
        {

            // Ensure that mousedouble click does not respond when clicked on the textbox
            if (!(sender is TextBox))
            {
                // Any other data context makes the double-click do nothing.
                if (this.DataContext is ViewModel)
                {
                    ViewModel viewModel = this.DataContext as ViewModel;

                    // Codes 2 and 3 are the pre-move and post-move set-flag slots; a null
                    // ActiveFlag makes the click do nothing.
                    if (viewModel.CallerButton == 2 || viewModel.CallerButton == 3)
                    {
                        if (viewModel.ActiveFlag != null)
                        {
                            if (viewModel.Project.ActiveProject.AxisData.ConfigFlag.ControllerType == ProjectInfo.ControllerTypes.Indexer)
                            {
                                // && binds tighter than ||, so this checks 65–72 or 81–87: on
                                // Indexer, flag 70 is reverted while flag 75 closes the popup.
                                if (viewModel.ActiveFlag.Number >= 65 && viewModel.ActiveFlag.Number <= 72 || viewModel.ActiveFlag.Number >= 81 && viewModel.ActiveFlag.Number <= 87)
                                {
                                    viewModel.ActiveFlag = viewModel.PrevFlag;
                                }
                                else
                                {
                                    viewModel.ClosePopupCommand.Execute(null);
                                }
                            }
                            else
                            {
                                // The two ranges join into 65–87, so here flag 75 is reverted too.
                                if (viewModel.ActiveFlag.Number >= 65 && viewModel.ActiveFlag.Number <= 80 || viewModel.ActiveFlag.Number >= 81 && viewModel.ActiveFlag.Number <= 87)
                                {
                                    viewModel.ActiveFlag = viewModel.PrevFlag;
                                }
                                else
                                {
                                    viewModel.ClosePopupCommand.Execute(null);
                                }

                            }
                        }
                    }
                    // This is a separate if rather than an else: codes 1, 4 and 5 are the
                    // wait-flag and jump-branch slots, and any code outside 1–5 matches neither
                    // block.
                    if (viewModel.CallerButton == 1 || viewModel.CallerButton == 4 || viewModel.CallerButton == 5)
                    {
                        if (viewModel.ActiveFlag != null)
                        {
                            // On Indexer these slots accept every flag.
                            if (viewModel.Project.ActiveProject.AxisData.ConfigFlag.ControllerType == ProjectInfo.ControllerTypes.Indexer)
                            {
                                viewModel.ClosePopupCommand.Execute(null);
                            }
                            else
                            {
                                // Only 65–80 is refused here; 81–87 is accepted for these slots.
                                if (viewModel.ActiveFlag.Number >= 65 && viewModel.ActiveFlag.Number <= 80)
                                {
                                    viewModel.ActiveFlag = viewModel.PrevFlag;
                                }
                                else
                                {
                                    viewModel.ClosePopupCommand.Execute(null);
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handler for close button
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is ViewModel)
            {
                ViewModel viewModel = this.DataContext as ViewModel;
                // Restoring PrevFlag first undoes any pick, so ActiveFlag again holds the value
                // read when CallerButton was set.
                viewModel.ActiveFlag = viewModel.PrevFlag;
                viewModel.ClosePopupCommand.Execute(null);
            }
        }
    }
}
