/*
 * Code-behind for the sequence monitor screen; it only loads its XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;
using WelvaRel.Application.Resources.Strings;
using WelvaRel.ProjectInfo;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Monitor.SequenceMonitor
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
