/*
 * Code-behind for the alarms screen that opens clicked hyperlinks outside the application.
 */
using System;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Monitor.Alarms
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
            // The link's absolute URI goes to Process.Start, and the event is then marked handled
            // so the control does not navigate itself.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
