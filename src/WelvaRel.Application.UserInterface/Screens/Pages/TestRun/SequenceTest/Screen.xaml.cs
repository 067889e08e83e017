/*
 * Code-behind for the sequence test view: a WPF UserControl whose constructor only loads its XAML
 * layout through InitializeComponent and adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;

using WelvaRel.Application.UserInterface.Screens.ParentScreens.PageNavigation;
using WelvaRel.Application.UserInterface.Screens.Pages.TestRun.Page;
using WelvaRel.UserInterface;

namespace WelvaRel.Application.UserInterface.Screens.Pages.TestRun.SequenceTest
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
