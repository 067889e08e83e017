namespace WelvaRel.Application.UserInterface.Screens.Pages.Sequence.Page
{
    /// <summary>
    /// Interaction logic for Screen.xaml
    /// </summary>
    public partial class Screen : System.Windows.Controls.UserControl
    {
        public Screen()
        {
            // Loads Screen.xaml.
            InitializeComponent();
        }
    }
}
