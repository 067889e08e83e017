using System.Windows.Controls;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Monitor.StatusAndIO
{
    /// <summary>
    /// Interaction logic for Screen.xaml
    /// </summary>
    public partial class Screen : UserControl
    {
        /// <summary>
        /// Only loads the XAML; this view has no code-behind logic.
        /// </summary>
        public Screen()
        {
            InitializeComponent();
        }
    }
}
