/*
 * Code-behind for the download screen that only loads its XAML layout.
 */
using System.Windows.Controls;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Connection.Download
{
    public partial class Screen : UserControl
    {
        public Screen()
        {
            InitializeComponent();
        }
    }
}
