using System.Windows;

namespace WelvaRel.Application.UserInterface.Windows
{
    /// <summary>
    /// Shows the application view model's current screen and, over it, its current popup.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
