/*
 * Code-behind for the connect screen that sends hyperlink clicks to the application's help-file
 * command with the link's URI text.
 */
using System;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Connection.Connect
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

        private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // The help command runs only when the data context is this page's ViewModel. The event
            // is marked handled either way, so the default navigation never happens.
            if(DataContext is ViewModel)
                (
                    DataContext as ViewModel
                ).ApplicationViewModel.OpenHelpFileCommand.Execute(e.Uri.ToString());
            e.Handled = true;
        }
    }
}
