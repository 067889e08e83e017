/*
 * WPF popup view code-behind with no logic of its own beyond loading its XAML-defined controls at
 * construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace WelvaRel.Application.UserInterface.Screens.Popups.FirmwareVersionMismatchPrompt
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
