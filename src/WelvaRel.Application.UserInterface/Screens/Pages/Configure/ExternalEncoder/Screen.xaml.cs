/*
 * WPF code-behind whose constructor only builds the visual tree declared in the matching XAML,
 * with no other behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using WelvaRel.Application.UserInterface;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Configure.ExternalEncoder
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
