/*
 * Code-behind for a WPF popup view; its only work is InitializeComponent loading the XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelvaRel.Application.UserInterface.Screens.Popups.IncompatibleProduct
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
    }
}
