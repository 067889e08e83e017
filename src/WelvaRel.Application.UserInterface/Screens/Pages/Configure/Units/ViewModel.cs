/*
 * Exposes the active project's distance unit and serial encoder resolution for the units sub-page,
 * along with the fixed choice lists the view binds to. Both bound properties read through
 * Project.ActiveProject on every get, so they keep no copy of the settings, and setting them
 * writes straight into the project's axis data. Initialize and the ActiveProject change handler
 * raise change notifications so bindings reread the values after the page opens or when another
 * project becomes active.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;
using GaltaLix.Threading;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Configure.Units
{
    [Export]
    public class ViewModel : SubPageViewModel
    {
        private IProject _Project;
        private ThreadSafeObservableCollection<DistanceUnits> _RotaryUnits = null;

        private ThreadSafeObservableCollection<SerialResolutionTypes> _SerialResolution = null;

        private ThreadSafeObservableCollection<DistanceUnits> _LinearUnits = null;

        [Import]
        public IProject Project
        {
            get { return this._Project; }
            private set { this.SetProperty(ref this._Project, value, "Project"); }
        }

        public List<string> SerialResolutionType { get; set; }

        /// <summary>
        /// The getter falls back to NOUNIT when there is no project or no active project. The
        /// setter has no such check and expects an active project to exist.
        /// </summary>
        public DistanceUnits DistanceUnit
        {
            get
            {
                if (this.Project != null && this.Project.ActiveProject != null)
                {
                    return this.Project.ActiveProject.AxisData.Units.DistanceUnit;
                }

                return DistanceUnits.NOUNIT;
            }
            set
            {
                this.Project.ActiveProject.AxisData.Units.DistanceUnit = value;

                // Changing the unit also overwrites the load feed constant, but only for NONLINEAR
                // motion. For other motion types only the unit is stored.
                if (this.Project.ActiveProject.AxisData.ConfigFlag.MotionType == LoadTypes.NONLINEAR)
                {
                    double conversionFactor;

                    // INCH yields 0.03937 after rounding to six places, FOOT yields 0.003281 and
                    // MILLIMETER yields 0.001. Any other unit, including MICROMETER or the rotary
                    // units, gives 1.
                    switch (value)
                    {
                        case DistanceUnits.INCH:
                            conversionFactor = Math.Round(0.03937007874015748, 6);
                            break;

                        case DistanceUnits.FOOT:
                            conversionFactor = Math.Round(0.0032808398950131237, 6);
                            break;

                        case DistanceUnits.MILLIMETER:
                            conversionFactor = .001;
                            break;

                        default:
                            conversionFactor = 1;
                            break;

                    }
                    // The previous feed constant is replaced rather than scaled, so whatever value
                    // it held before the unit change is overwritten.
                    this.Project.ActiveProject.AxisData.Units.LoadSettings.FeedConstant = conversionFactor;
                }
                this.FirePropertyChanged("DistanceUnit");
            }
        }

        /// <summary>
        /// Maps the encoder resolution to a position from 0 to 5, in the same order as
        /// SerialResolution and SerialResolutionType, so a combo box index selects the matching
        /// enum. For example, TENBIT reads as 2 and setting 2 stores TENBIT.
        /// </summary>
        public int SerialResolutionIndex
        {
            get
            {
                if (this.Project != null && this.Project.ActiveProject != null)
                {
                    if (this.Project.ActiveProject.AxisData.Options.EncoderSettings.SerialResolution == SerialResolutionTypes.EIGHTBIT)
                    {
                        return 0;
                    }
                    if (this.Project.ActiveProject.AxisData.Options.EncoderSettings.SerialResolution == SerialResolutionTypes.NINEBIT)
                    {
                        return 1;
                    }
                    if (this.Project.ActiveProject.AxisData.Options.EncoderSettings.SerialResolution == SerialResolutionTypes.TENBIT)
                    {
                        return 2;
                    }
                    if (this.Project.ActiveProject.AxisData.Options.EncoderSettings.SerialResolution == SerialResolutionTypes.ELEVENBIT)
                    {
                        return 3;
                    }
                    if (this.Project.ActiveProject.AxisData.Options.EncoderSettings.SerialResolution == SerialResolutionTypes.TWELVEBIT)
                    {
                        return 4;
                    }
                    // A resolution outside the six listed values, or a missing project, reads as
                    // 0, which is the 8-bit entry.
                    if (this.Project.ActiveProject.AxisData.Options.EncoderSettings.SerialResolution == SerialResolutionTypes.THIRTEENBIT)
                    {
                        return 5;
                    }
                    else
                        return 0;
                }
                else
                    return 0;
            }
            set
            {
                // An index outside 0 to 5, such as -1 from a cleared selection, leaves the stored
                // resolution unchanged. The change notification still fires, so the view rereads
                // the actual stored value.
                if (value == 0)
                {
                    Project.ActiveProject.AxisData.Options.EncoderSettings.SerialResolution = SerialResolutionTypes.EIGHTBIT;
                }
                else if (value == 1)
                {
                    Project.ActiveProject.AxisData.Options.EncoderSettings.SerialResolution = SerialResolutionTypes.NINEBIT;
                }
                else if (value == 2)
                {
                    Project.ActiveProject.AxisData.Options.EncoderSettings.SerialResolution = SerialResolutionTypes.TENBIT;
                }
                else if (value == 3)
                {
                    Project.ActiveProject.AxisData.Options.EncoderSettings.SerialResolution = SerialResolutionTypes.ELEVENBIT;
                }
                else if (value == 4)
                {
                    Project.ActiveProject.AxisData.Options.EncoderSettings.SerialResolution = SerialResolutionTypes.TWELVEBIT;
                }
                else if (value == 5)
                {
                    Project.ActiveProject.AxisData.Options.EncoderSettings.SerialResolution = SerialResolutionTypes.THIRTEENBIT;
                }
                this.FirePropertyChanged("SerialResolutionIndex");
            }
        }

        public ThreadSafeObservableCollection<DistanceUnits> RotaryUnits
        {
            get { return this._RotaryUnits; }
            private set { this.SetProperty(ref _RotaryUnits, value, "RotaryUnits"); }
        }
        public ThreadSafeObservableCollection<SerialResolutionTypes> SerialResolution
        {
            get { return this._SerialResolution; }
            private set { this.SetProperty(ref _SerialResolution, value, "SerialResolution"); }
        }
        public ThreadSafeObservableCollection<DistanceUnits> LinearUnits
        {
            get { return this._LinearUnits; }
            private set { this.SetProperty(ref _LinearUnits, value, "LinearUnits"); }
        }

        public ViewModel()
        {
            // The choice lists are filled once here. Their order defines the indexes used by
            // SerialResolutionIndex, and SerialResolution lines up entry for entry with the labels
            // in SerialResolutionType.
            RotaryUnits = new ThreadSafeObservableCollection<DistanceUnits>() { DistanceUnits.DEGREE, DistanceUnits.MINUTE, DistanceUnits.NANORADIAN, DistanceUnits.MICRORADIAN, DistanceUnits.MILLIRADIAN, DistanceUnits.RADIAN, DistanceUnits.ARCSEC };
            SerialResolution = new ThreadSafeObservableCollection<SerialResolutionTypes>() { SerialResolutionTypes.EIGHTBIT, SerialResolutionTypes.NINEBIT, SerialResolutionTypes.TENBIT, SerialResolutionTypes.ELEVENBIT, SerialResolutionTypes.TWELVEBIT, SerialResolutionTypes.THIRTEENBIT };
            LinearUnits = new ThreadSafeObservableCollection<DistanceUnits>() { DistanceUnits.FOOT, DistanceUnits.INCH, DistanceUnits.MILLIMETER, DistanceUnits.MICROMETER }; 
            SerialResolutionType = new System.Collections.Generic.List<string> { "8-bit", "9-bit", "10-bit", "11-bit", "12-bit", "13-bit" };
        }

        public override bool Initialize()
        {
            // Raising both notifications here makes bindings reread the values from whichever
            // project is active when the page is shown.
            this.FirePropertyChanged("DistanceUnit");
            this.FirePropertyChanged("SerialResolutionIndex");
            // Removing the handler before adding it keeps repeated Initialize calls from
            // subscribing it more than once, which would otherwise double every notification.
            this.Project.PropertyChanged -= this.Project_PropertyChanged;
            this.Project.PropertyChanged += this.Project_PropertyChanged;
            return base.Initialize();
        }

        void Project_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the active project matters, because both bound properties read
            // through it. Other project property changes are ignored.
            if (e.PropertyName.Equals("ActiveProject"))
            {
                this.FirePropertyChanged("DistanceUnit");
                this.FirePropertyChanged("SerialResolutionIndex");
            }
        }
    }
}
