using System.Windows.Controls;
using System.Windows.Navigation;
using System.Diagnostics;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Configure.Options
{
    /// <summary>
    /// Interaction logic for Screen.xaml
    /// </summary>
    public partial class Screen : UserControl
    {
        public Screen()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Opens the link defined in the xaml file with the system's default handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            // Marking the request handled stops it from being routed further, so the link is
            // opened only by the process started above.
            e.Handled = true;
        }
    }
}
