/*
 * Code-behind for a WPF popup view; the constructor only builds the controls described in its
 * XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelvaRel.Application.UserInterface.Screens.Popups.NewProjectPrompt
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
