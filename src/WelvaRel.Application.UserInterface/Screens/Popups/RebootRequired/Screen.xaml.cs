/*
 * Code-behind for a WPF popup view whose constructor only builds the controls declared in its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelvaRel.Application.UserInterface.Screens.Popups.RebootRequired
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
