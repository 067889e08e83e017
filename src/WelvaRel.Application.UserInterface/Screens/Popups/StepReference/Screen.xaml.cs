/*
 * Code-behind for the step reference view. A double-click stores the active step's number in the
 * view model and then runs the view model's close command, which reads that number to decide
 * whether a step was chosen.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace WelvaRel.Application.UserInterface.Screens.Popups.StepReference
{
    public partial class Screen : UserControl
    {
        public Screen()
        {
            this.InitializeComponent();
        }
        private void StepReference_DoubleClick(object sender, MouseButtonEventArgs e)
            {
            if (this.DataContext is ViewModel)
            {
                var viewModel = this.DataContext as ViewModel;

                viewModel.SetSelectedStepNumber();
                viewModel.ClosePopupCommand.Execute(null);
            }
        }

    }
}
