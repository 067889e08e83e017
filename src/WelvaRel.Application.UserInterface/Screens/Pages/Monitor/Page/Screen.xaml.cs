/*
 * Code-behind for the monitor page screen; it only loads its XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;
using WelvaRel.ProjectInfo;
using WelvaRel.IndexerCommunication;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Monitor.Page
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
