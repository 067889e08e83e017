/*
 * Code-behind for the connection page that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Connection.Page
{
    public partial class Screen : UserControl
    {
        public Screen()
        {
            InitializeComponent();
        }
    }
}
