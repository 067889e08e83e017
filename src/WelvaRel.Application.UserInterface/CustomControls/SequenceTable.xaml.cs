/*
 * A table of sequence steps that tracks one active step. The active step is set in one of two
 * ways: double-clicking a grid row takes the selected step, or assigning ActiveStepNumber in code
 * looks the step up by number in Steps. When the control loads, the grid's items are refreshed.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GaltaLix.Threading;
using WelvaRel.ProjectInfo;

namespace WelvaRel.Application.UserInterface.CustomControls
{
    /// <summary>
    /// Interaction logic for SequenceTable.xaml
    /// </summary>
    public partial class SequenceTable
    {
        public static readonly DependencyProperty StepsProperty =
            DependencyProperty.Register("Steps", typeof(ThreadSafeObservableCollection<IStepData>), typeof(SequenceTable));

        public ThreadSafeObservableCollection<IStepData> Steps
        {
            get { return (ThreadSafeObservableCollection<IStepData>)GetValue(StepsProperty); }
            set { SetValue(StepsProperty, value); }
        }

        public static readonly DependencyProperty ActiveStepProperty =
            DependencyProperty.Register("ActiveStep", typeof(IStepData), typeof(SequenceTable));

        public IStepData ActiveStep
        {
            get { return (IStepData)GetValue(ActiveStepProperty); }
            set { SetValue(ActiveStepProperty, value); }
        }

        public static readonly DependencyProperty ActiveStepNumberProperty =
            DependencyProperty.Register("ActiveStepNumber", typeof(short), typeof(SequenceTable), new PropertyMetadata((short)0));

        public short ActiveStepNumber
        {
            get { return (short)GetValue(ActiveStepNumberProperty); }
            // Bindings, styles and animations call SetValue directly and skip this setter. So the
            // ActiveStep lookup only happens when code assigns the property through this wrapper.
            set
            {
                SetValue(ActiveStepNumberProperty, value);
                // Steps must be set before this runs. If no step has the given number, for example
                // 5 in a list numbered 1 to 4, ActiveStep becomes null.
                ActiveStep = Steps.FirstOrDefault(s => s.StepNumber == value);
            }
        }

        public static readonly DependencyProperty IsSequenceTableReadOnlyProperty =
            DependencyProperty.Register("IsSequenceTableReadOnly", typeof(bool), typeof(SequenceTable), new PropertyMetadata(false));

        public bool IsSequenceTableReadOnly
        {
            get { return (bool)GetValue(IsSequenceTableReadOnlyProperty); }
            set { SetValue(IsSequenceTableReadOnlyProperty, value); }
        }

        public SequenceTable()
        {
            InitializeComponent();
        }

        private void DataGrid_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender is DataGrid)
            {
                // Only IStepData items are taken, so a double-click with no such item selected
                // leaves ActiveStep unchanged.
                if ((sender as DataGrid).SelectedItem is IStepData)
                {
                    ActiveStep = (sender as DataGrid).SelectedItem as IStepData;
                }
            }
        }

        private void SequenceTable_OnLoaded(object sender, RoutedEventArgs e)
        {
            SequenceDataGrid.Items.Refresh();
        }
    }
}
