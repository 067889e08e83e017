using System.Windows.Controls;

namespace WelvaRel.Application.UserInterface.Screens.Popups.AlarmReference
{
    /// <summary>
    /// Interaction logic for Screen.xaml
    /// </summary>
    public partial class Screen : UserControl
    {
        public Screen()
        {
            // The grid binds IndexerEngine.TsActiveAlarms and auto-generates columns beyond the
            // declared ones.
            InitializeComponent();
        }
    }
}
