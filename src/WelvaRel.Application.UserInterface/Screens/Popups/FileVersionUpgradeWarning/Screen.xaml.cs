/*
 * Code-behind for a WPF warning popup; the constructor calls InitializeComponent to build the
 * controls from the XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelvaRel.Application.UserInterface.Screens.Popups.FileVersionUpgradeWarning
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
