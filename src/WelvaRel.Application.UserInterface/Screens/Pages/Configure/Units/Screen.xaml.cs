/*
 * Code-behind whose only work is loading this user control's XAML-defined layout through
 * InitializeComponent.
 */
namespace WelvaRel.Application.UserInterface.Screens.Pages.Configure.Units
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for Screen.xaml
    /// </summary>
    public partial class Screen : UserControl
    {
        public Screen()
        {
            this.InitializeComponent();
        }
    }
}
