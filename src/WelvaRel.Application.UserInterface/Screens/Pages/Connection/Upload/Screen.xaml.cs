/*
 * Code-behind for the upload screen that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Connection.Upload
{
    public partial class Screen : UserControl
    {
        public Screen()
        {
            InitializeComponent();
        }
    }
}
