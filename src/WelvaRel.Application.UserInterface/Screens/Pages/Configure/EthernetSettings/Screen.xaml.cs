/*
 * WPF code-behind whose only logic is the constructor, which builds the control tree declared in
 * the paired XAML through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using WelvaRel.Application.UserInterface;
using WelvaRel.Application.UserInterface.Screens;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Configure.EthernetSettings
{
    /// <summary>
    /// Interaction logic for Screen.xaml - Configuration Page.
    /// </summary>
    public partial class Screen : UserControl
    {
        #region Constructor
        public Screen()
        {
            InitializeComponent();
        }
        #endregion
    }
}
