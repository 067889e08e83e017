/*
 * Holds the project that MEF imports and three fixed lists of enum values that the external
 * encoder page binds as its choices. The lists are built once in the constructor; their setters
 * are private and nothing else assigns them. Each is a ThreadSafeObservableCollection, so any
 * thread may change its items through the ThreadSafe methods, which run on the UI thread once
 * UiThread.Context is set.
 */
using System.ComponentModel.Composition;
using GaltaLix.Threading;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Configure.ExternalEncoder
{
    /// <summary>
    /// Supplies the fixed choices for the external encoder direction, pulse type and unit lists.
    /// Project is filled in by MEF after construction, so the constructor does not use it.
    /// </summary>
    [Export]
    public class ViewModel : SubPageViewModel
    {
        /// <summary>
        /// Backing fields; the three list fields are assigned only in the constructor.
        /// </summary>
        IProject _Project;
        ThreadSafeObservableCollection<MotorDirections> _EncoderDirections;
        ThreadSafeObservableCollection<EncoderPulseTrainTypes> _EncoderPulseTrainTypes;
        ThreadSafeObservableCollection<DistanceUnits> _Units;

        #region Imports

        /// <summary>
        /// MEF sets this through the private setter; SetProperty raises PropertyChanged only when
        /// the imported instance differs from the stored one, so a first non-null import onto null
        /// always notifies.
        /// </summary>
        [Import]
        public IProject Project
        {
            get { return _Project; }
            private set
            {
                SetProperty(ref _Project, value, "Project");
            }
        }
        #endregion //Imports

        #region Properties

        public ThreadSafeObservableCollection<MotorDirections> EncoderDirections
        {
            get
            {
                return _EncoderDirections;
            }
            private set
            {
                // The property name is passed as a literal, so renaming the property means
                // changing this string too, or bindings stop hearing the change.
                SetProperty(ref _EncoderDirections, value, "EncoderDirections");
            }
        }

        public ThreadSafeObservableCollection<EncoderPulseTrainTypes> EncoderPulseTrainTypes
        {
            get
            {
                return _EncoderPulseTrainTypes;
            }
            private set
            {
                SetProperty(ref _EncoderPulseTrainTypes, value, "EncoderPulseTrainTypes");
            }
        }

        public ThreadSafeObservableCollection<DistanceUnits> Units
        {
            get
            {
                return _Units;
            }
            private set
            {
                SetProperty(ref _Units, value, "Units");
            }
        }

        #endregion //Properties
        /// <summary>
        /// All three lists are filled here, so any binding finds them complete from its first read.
        /// </summary>
        public ViewModel()
        {

            // Set through the field, so no change notification is raised for this list. The other
            // two lists go through their setters.
            _EncoderDirections = new ThreadSafeObservableCollection<MotorDirections>() {
                MotorDirections.Normal,
                MotorDirections.Reverse,
            };

            // Inside this class EncoderPulseTrainTypes names the property, so the enum members are
            // reached through the fully qualified type name. The setter raises PropertyChanged
            // because the field was null before.
            EncoderPulseTrainTypes = new ThreadSafeObservableCollection<EncoderPulseTrainTypes>() {
                global::WelvaRel.ProjectInfo.AxisInfo.EncoderPulseTrainTypes.AddSubtractX1,
                global::WelvaRel.ProjectInfo.AxisInfo.EncoderPulseTrainTypes.PulseDirX1,
                global::WelvaRel.ProjectInfo.AxisInfo.EncoderPulseTrainTypes.Quadrature1,
                global::WelvaRel.ProjectInfo.AxisInfo.EncoderPulseTrainTypes.Quadrature2,
                global::WelvaRel.ProjectInfo.AxisInfo.EncoderPulseTrainTypes.Quadrature4,
                global::WelvaRel.ProjectInfo.AxisInfo.EncoderPulseTrainTypes.SSI,
            };

            // Items appear in any bound list in the order they are added here.
            Units = new ThreadSafeObservableCollection<global::WelvaRel.ProjectInfo.AxisInfo.DistanceUnits>() {
                global::WelvaRel.ProjectInfo.AxisInfo.DistanceUnits.MICROMETER,
                global::WelvaRel.ProjectInfo.AxisInfo.DistanceUnits.MILLIMETER,
                global::WelvaRel.ProjectInfo.AxisInfo.DistanceUnits.cm,
                global::WelvaRel.ProjectInfo.AxisInfo.DistanceUnits.Meter,
                global::WelvaRel.ProjectInfo.AxisInfo.DistanceUnits.INCH,
                global::WelvaRel.ProjectInfo.AxisInfo.DistanceUnits.FOOT,
                global::WelvaRel.ProjectInfo.AxisInfo.DistanceUnits.FractionalTurns,
            };
        }
    }
}
