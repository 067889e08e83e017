/*
 * Code-behind whose only work is loading this popup's layout, declared in its XAML, through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace WelvaRel.Application.UserInterface.Screens.Popups.DisableTestModeWarning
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
