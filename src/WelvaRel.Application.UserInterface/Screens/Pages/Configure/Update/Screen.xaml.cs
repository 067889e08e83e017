namespace WelvaRel.Application.UserInterface.Screens.Pages.Configure.Update
{
    #region Namespaces

    using System;
    using System.Diagnostics;
    using System.Windows.Controls;
    using System.Windows.Navigation;

    #endregion Namespaces

    // ----------------------------------------------------------------

    public partial class Screen : UserControl
    {
        public Screen()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Method to handle web links in a human friendly way. Opens them up.
        /// </summary>
        private void Hyperlink_OnRequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Hands the link to the shell to open it. Marking the event handled stops the page
            // from trying to navigate to the address itself.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }

    }
}
