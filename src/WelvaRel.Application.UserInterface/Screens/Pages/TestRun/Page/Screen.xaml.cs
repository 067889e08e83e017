/*
 * Code-behind for the test run page view; the constructor only loads its XAML-defined layout
 * through InitializeComponent.
 */
namespace WelvaRel.Application.UserInterface.Screens.Pages.TestRun.Page
{
    using System.Windows.Controls;

    public partial class Screen : UserControl
    {
        #region Constructors

        public Screen()
        {
            InitializeComponent();
        }

        #endregion Constructors
    }
}
