/*
 * A user control that holds an engine-properties object and a project as dependency properties,
 * both null by default, for its XAML content to bind. The code-behind has no logic beyond loading
 * that content in the constructor.
 */
using System.Windows;
using System.Windows.Controls;
using WelvaRel.IndexerCommunication;
using WelvaRel.ProjectInfo;

namespace WelvaRel.Application.UserInterface.CustomControls
{
    /// <summary>
    /// Interaction logic for MonitorSubpanel.xaml
    /// </summary>
    public partial class MonitorSubpanel : UserControl
    {
        /// <summary>
        /// Stays null until a host assigns an engine, so anything bound to it reads nothing before
        /// then.
        /// </summary>
        public static readonly DependencyProperty IndexerEngineProperty =
            DependencyProperty.Register("IndexerEngine", typeof(IEngineProperties), typeof(MonitorSubpanel), new PropertyMetadata(null));

        public IEngineProperties IndexerEngine
        {
            get { return (IEngineProperties)GetValue(IndexerEngineProperty); }
            set { SetValue(IndexerEngineProperty, value); }
        }

        public static readonly DependencyProperty ProjectProperty =
            DependencyProperty.Register("Project", typeof(IProject), typeof(MonitorSubpanel), new PropertyMetadata(null));

        public IProject Project
        {
            get { return (IProject)GetValue(ProjectProperty); }
            set { SetValue(ProjectProperty, value); }
        }

        public MonitorSubpanel()
        {
            InitializeComponent();
        }
    }
}
