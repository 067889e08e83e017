/*
 * Backs an options sub-page by exposing the active project's axis options for binding and writing
 * user edits straight back into that project. The limit properties pick torque or force fields by
 * the axis motion type, while the S-curve filter, regen resistance and brake delay setters clamp
 * or replace values before storing them. A parameter file chosen in a file dialog is queued on an
 * imported reader, whose events bring up popups. Initialize needs MEF to have supplied Project and
 * an active project to exist; it refreshes bindings, subscribes to project changes, seeds cached
 * fields and builds the rigidity choices.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using GaltaLix;
using GaltaLix.Threading;
using WelvaRel.IndexerCommunication;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;
using WelvaRel.AsyncMethods.Configure;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Configure.Options
{
    [Export]
    public class ViewModel : SubPageViewModel
    {
        #region Fields
        IProject _Project;
        ThreadSafeObservableCollection<MotorDirections> _MotorDirections;
        ThreadSafeObservableCollection<TuninglessRigidityLevels> _TuninglessRigidity;
        IEngineProperties _IndexerEngine;
        ThreadSafeObservableCollection<LoadLevels> _TuninglessLoad;
        ThreadSafeObservableCollection<InputPowerPhases> _PowerPhases;
        IReadSigmaWinPlusFileMethod _ReadSigmaWinPlusFileMethod;
        #endregion //Fields

        #region Imports

        /// <summary>
        /// Popup shown when the reader raises SigmaWinFileProjectTypeMismatched during an import.
        /// </summary>
        [Import]
        protected Screens.Popups.SigmaWinPlusIncompatible.ViewModel SigmaWinPlusIncompatibleViewModel;

        [Import]
        protected Screens.Popups.ConfirmUploadCurrentServoParameter.ViewModel UploadCurrentServo;

        /// <summary>
        /// Popup shown after an import only when ImportComplete reports true.
        /// </summary>
        [Import]
        protected IUploadSuccessfulViewModel UploadSuccessfulViewModel;

        #region Properties

        /// <summary>
        /// Supplied by MEF; every axis-option property below reads and writes through
        /// Project.ActiveProject.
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

        #endregion //Properties

        #endregion //Imports

        #region Properties

        public ThreadSafeObservableCollection<MotorDirections> MotorDirections
        {
            get { return _MotorDirections; }
            private set
            {
                SetProperty(ref _MotorDirections, value, "MotorDirections");
            }
        }

        public ThreadSafeObservableCollection<TuninglessRigidityLevels> TuninglessRigidity
        {
            get { return _TuninglessRigidity; }
            private set
            {
                SetProperty(ref _TuninglessRigidity, value, "TuninglessRigidity");
            }
        }

        [Import]
        public IEngineProperties IndexerEngine
        {
            get { return _IndexerEngine; }
            private set
            {
                SetProperty(ref _IndexerEngine, value, "IndexerEngine");
            }
        }

        public ThreadSafeObservableCollection<LoadLevels> TuninglessLoad
        {
            get { return _TuninglessLoad; }
            private set
            {
                SetProperty(ref _TuninglessLoad, value, "TuninglessLoad");
            }
        }

        public ThreadSafeObservableCollection<InputPowerPhases> PowerPhases
        {
            get { return _PowerPhases; }
            set
            {
                SetProperty(ref _PowerPhases, value, "PowerPhases");
            }
        }

        /// <summary>
        /// Reader that ImportSigmaWinPlusFile subscribes to and enqueues file paths on; results
        /// come back only through its events.
        /// </summary>
        [Import]
        public IReadSigmaWinPlusFileMethod ReadSigmaWinPlusFileMethod
        {
            get { return _ReadSigmaWinPlusFileMethod; }
            set
            {
                SetProperty(ref _ReadSigmaWinPlusFileMethod, value, "ReadSigmaWinPlusFileMethod");
            }
        }

        /// <summary>
        /// +Limits
        /// </summary>
        public double ForwardLimits
        {
            // Every motion type other than Rotary reads the force limit. Returns 0 while no
            // project is loaded.
            get
            {
                if (Project != null)
                    if (Project.ActiveProject != null)
                    {
                        if (Project.ActiveProject.AxisData.ConfigFlag.MotionType != LoadTypes.Rotary)
                            return Project.ActiveProject.AxisData.Options.Limits.ForwardForceLimit;
                        else
                            return Project.ActiveProject.AxisData.Options.Limits.ForwardTorqueLimit;
                    }
                return 0;
            }
            // Unlike the getter, the setter assumes Project and ActiveProject are non-null. It
            // writes the torque field for Rotary axes and the force field otherwise, so it always
            // targets the same field the getter reads.
            set
            {
                // Example: with UseLimits false on a Rotary axis, assigning 250 stores 800 in
                // ForwardTorqueLimit, and the getter then returns 800.
                if (Project.ActiveProject.AxisData.ConfigFlag.MotionType == LoadTypes.Rotary)
                    Project.ActiveProject.AxisData.Options.Limits.ForwardTorqueLimit = UseLimits ? value : 800;    //800 - Default Limits for Torque & Force.
                else
                    Project.ActiveProject.AxisData.Options.Limits.ForwardForceLimit = UseLimits ? value : 800;    //800 - Default Limits for Torque & Force.

                // Fire Property Change for "ForwardLimits".
                FirePropertyChanged("ForwardLimits");
            }
        }

        /// <summary>
        /// -Limits
        /// </summary>
        public double ReverseLimits
        {
            // Mirrors ForwardLimits for the reverse fields: force for non-Rotary types, torque for
            // Rotary, and 0 while no project is loaded.
            get
            {
                if (Project != null)
                    if (Project.ActiveProject != null)
                    {
                        if (Project.ActiveProject.AxisData.ConfigFlag.MotionType != LoadTypes.Rotary)
                            return Project.ActiveProject.AxisData.Options.Limits.ReverseForceLimit;
                        else
                            return Project.ActiveProject.AxisData.Options.Limits.ReverseTorqueLimit;
                    }
                return 0;
            }
            // As with ForwardLimits, the incoming value is kept only while UseLimits is true;
            // otherwise 800 is stored.
            set
            {
                if (Project.ActiveProject.AxisData.ConfigFlag.MotionType == LoadTypes.Rotary)
                    Project.ActiveProject.AxisData.Options.Limits.ReverseTorqueLimit = UseLimits ? value : 800;     //800 - Default Limits for Torque & Force.
                else
                    Project.ActiveProject.AxisData.Options.Limits.ReverseForceLimit = UseLimits ? value : 800;      //800 - Default Limits for Torque & Force.

                // Fire Property Change for "ReverseLimits".
                FirePropertyChanged("ReverseLimits");
            }
        }

        /// <summary>
        /// Toggle Torque or Force Limits.
        /// </summary>
        public bool UseLimits
        {
            // Returns false while no project is loaded. Non-Rotary types read the force flag.
            get
            {
                if (Project != null)
                    if (Project.ActiveProject != null)
                    {
                        if (Project.ActiveProject.AxisData.ConfigFlag.MotionType != LoadTypes.Rotary)
                            return Project.ActiveProject.AxisData.Options.Limits.UseForceLimits;
                        else
                            return Project.ActiveProject.AxisData.Options.Limits.UseTorqueLimits;
                    }
                return false;
            }
            // Only Rotary and Linear axes change a flag here; any other motion type leaves both
            // flags as they are and only raises the notification.
            set
            {
                if (Project.ActiveProject.AxisData.ConfigFlag.MotionType == LoadTypes.Rotary)
                {
                    Project.ActiveProject.AxisData.Options.Limits.UseTorqueLimits = value;
                    // Runs after the flag is written because the limit setters read UseLimits:
                    // turning limits off makes both store 800, while turning them on re-stores the
                    // current values and raises their change notifications.
                    ForwardLimits = Project.ActiveProject.AxisData.Options.Limits.ForwardTorqueLimit;
                    ReverseLimits = Project.ActiveProject.AxisData.Options.Limits.ReverseTorqueLimit;
                }
                else if (Project.ActiveProject.AxisData.ConfigFlag.MotionType == LoadTypes.Linear)
                {
                    Project.ActiveProject.AxisData.Options.Limits.UseForceLimits = value;
                    ForwardLimits = Project.ActiveProject.AxisData.Options.Limits.ForwardForceLimit;
                    ReverseLimits = Project.ActiveProject.AxisData.Options.Limits.ReverseForceLimit;
                }

                // Fire Property Change for "UseLimits".
                FirePropertyChanged("UseLimits");
            }
        }

        public bool UseSCurveFilter
        {
            // Returns false while no project is loaded.
            get
            {
                if ((Project != null) && (Project.ActiveProject != null))
                {
                    return Project.ActiveProject.AxisData.Options.SCurveSettings.UseSCurveFilter == true ? true : false;
                }
                return false;
            }
            set
            {
                // The flag must be stored before SCurveFilter is assigned, since that setter reads
                // UseSCurveFilter. When it is turned off, the reset to 0.1 raises SCurveFilter's
                // change; this setter raises none for UseSCurveFilter itself.
                Project.ActiveProject.AxisData.Options.SCurveSettings.UseSCurveFilter = value;
                if (value == false)
                {
                    SCurveFilter = 0.1;
                }
            }
        }

        public double SCurveFilter
        {
            // Clamps only the displayed value, and only while the filter is enabled; the stored
            // value is not changed. Example: a stored 7.2 reads as 5.0 with the filter on, but as
            // 7.2 with it off.
            get
            {
                if ((Project != null) && (Project.ActiveProject != null))
                {
                    if ((Project.ActiveProject.AxisData.Options.SCurveSettings.SCurveFilter < 0.05) && (UseSCurveFilter == true))
                    {
                        return 0.05;
                    }
                    else if ((Project.ActiveProject.AxisData.Options.SCurveSettings.SCurveFilter > 5.0) && (UseSCurveFilter == true))
                    {
                        return 5.0;
                    }
                    else
                    {
                        return Project.ActiveProject.AxisData.Options.SCurveSettings.SCurveFilter;
                    }
                }
                // Fallback shown while no project is loaded.
                return 0.1;
            }
            // An enabled filter stores the value unclamped, so setting 0.01 keeps 0.01 in the
            // project while the getter shows 0.05; a disabled filter always stores 0.1.
            set
            {
                if (UseSCurveFilter == true)
                {
                    Project.ActiveProject.AxisData.Options.SCurveSettings.SCurveFilter = value;
                }
                else
                {
                    Project.ActiveProject.AxisData.Options.SCurveSettings.SCurveFilter = 0.1;
                }
                FirePropertyChanged("SCurveFilter");
            }
        }

        #endregion //Properties

        #region Commands
        /// <summary>
        /// Both commands are created in the constructor and run ImportSigmaWinPlusFile and
        /// ImportCurrentFile.
        /// </summary>
        public ICommand ImportSigmaWinPlusFileCommand { get; private set; }
        public ICommand ImportCurrentFileCommand { get; private set; }

        #endregion //Commands

        /// <summary>
        /// Cached copy for binding, loaded from the project by Initialize and by ActiveProject
        /// changes.
        /// </summary>
        public double _RegenResistance;
        public double RegenResistance
        {
            get { return _RegenResistance; }
            set
            {
                // Clamps the value to the range 0 to 655.35 before caching: 700 becomes 655.35 and
                // -3 becomes 0.
                value = (value <= 655.35) ? value : 655.35;
                value = (value >= 0) ? value : 0;
                SetProperty<double>(ref _RegenResistance, value, "RegenResistance");
                // The project receives the clamped cached value, so it and the field stay equal;
                // an active project is required.
                Project.ActiveProject.AxisData.Options.RegenResistance = _RegenResistance;
            }
        }

        public int _BrakeDelaySetting;
        public int BrakeDelaySetting
        {
            get { return _BrakeDelaySetting; }
            set
            {
                // Example: assigning 750 passes 750 to SetProperty, the project then stores 500,
                // and the field is overwritten with 500 with no further change call. Values below
                // 500, including negative ones, pass through unchanged.
                SetProperty<int>(ref _BrakeDelaySetting, value, "BrakeDelaySetting");

                if(_BrakeDelaySetting < 500)
                {
                    Project.ActiveProject.AxisData.Options.EncoderSettings.BrakeDelaySetting = _BrakeDelaySetting;
                }
                else
                {
                    Project.ActiveProject.AxisData.Options.EncoderSettings.BrakeDelaySetting = 500;
                }
                // Re-read from the project so the cached field matches the capped value actually
                // stored.
                _BrakeDelaySetting = Project.ActiveProject.AxisData.Options.EncoderSettings.BrakeDelaySetting;
            }
        }

        /// <summary>
        /// Builds the commands and the fixed choice lists. TuninglessRigidity stays unset until
        /// Initialize, because its contents depend on the controller type.
        /// </summary>
        public ViewModel()
        {
            ImportSigmaWinPlusFileCommand = new RelayCommand(ImportSigmaWinPlusFile);
            ImportCurrentFileCommand = new RelayCommand(ImportCurrentFile);
            MotorDirections = new ThreadSafeObservableCollection<MotorDirections>()
            {
                ProjectInfo.AxisInfo.MotorDirections.Normal,
                ProjectInfo.AxisInfo.MotorDirections.Reverse
            };

            TuninglessLoad = new ThreadSafeObservableCollection<LoadLevels>()
            {
                LoadLevels.Light,
                LoadLevels.Medium,
                LoadLevels.Heavy
            };

            PowerPhases = new ThreadSafeObservableCollection<InputPowerPhases>()
            {
                InputPowerPhases.SinglePhaseAC,
                InputPowerPhases.ThreePhaseAC,
            };
        }

        /// <summary>
        /// to import Sigma WIN+ file.
        /// </summary>
        /// <param name="obj"></param>
        void ImportSigmaWinPlusFile(object obj)
        {
            // The dialog is shown only when a WPF application with a main window exists; otherwise
            // the command does nothing.
            if (System.Windows.Application.Current != null)
                if (System.Windows.Application.Current.MainWindow != null)
                {
                    // The pattern is placed in the dialog's file-name box; no Filter is set.
                    Microsoft.Win32.OpenFileDialog SigmaWinOpenFile = new Microsoft.Win32.OpenFileDialog
                    {
                        FileName = ("*.usrs; *.usr"),
                        Title = Resources.Strings.Text.OptionsSubpage_SigmaWinOpenFileDialogTitle
                    };

                    // Get user's file selection.
                    bool? result = SigmaWinOpenFile.ShowDialog();

                    // If user opens a file...
                    if (result == true)
                    {
                        string filePath = SigmaWinOpenFile.FileName;

                        // Detaching before attaching keeps a single subscription when the command
                        // runs several times, and each handler also detaches itself when it fires.
                        ReadSigmaWinPlusFileMethod.SigmaWinFileProjectTypeMismatched -= ReadSigmaWinPlusFileMethod_SigmaWinFileProjectTypeMismatched;
                        ReadSigmaWinPlusFileMethod.SigmaWinFileProjectTypeMismatched += ReadSigmaWinPlusFileMethod_SigmaWinFileProjectTypeMismatched;

                        ReadSigmaWinPlusFileMethod.ImportComplete -= ReadSigmaWinFile_Complete;
                        ReadSigmaWinPlusFileMethod.ImportComplete += ReadSigmaWinFile_Complete;

                        // The import runs through the reader's queue; the outcome arrives later
                        // through SigmaWinFileProjectTypeMismatched or ImportComplete.
                        ReadSigmaWinPlusFileMethod.Enqueue(filePath);
                    }
                }
        }

        Screens.Popups.ConfirmUploadCurrentServoParameter.ViewModel _ConfirmUploadCurrentServoParameterViewModel;
        /// <summary>
        /// Popup opened by ImportCurrentFile.
        /// </summary>
        [Import]
        public Screens.Popups.ConfirmUploadCurrentServoParameter.ViewModel ConfirmUploadCurrentServoParameterViewModel
        {
            get { return _ConfirmUploadCurrentServoParameterViewModel; }
            private set
            {
                SetProperty(ref _ConfirmUploadCurrentServoParameterViewModel, value, "ConfirmUploadCurrentServoParameterViewModel");
            }
        }

        /// <summary>
        /// to import Current file.
        /// </summary>
        /// <param name="obj"></param>
        void ImportCurrentFile(object obj)
        {
            // Performs no upload here; it only switches the application's popup to the
            // confirmation view model.
            ApplicationViewModel.ChangePopup(ConfirmUploadCurrentServoParameterViewModel);
        }

        /// <summary>
        /// One-shot per import: detaches itself and then shows the incompatibility popup.
        /// </summary>
        void ReadSigmaWinPlusFileMethod_SigmaWinFileProjectTypeMismatched(object sender, EventArgs e)
        {
            ReadSigmaWinPlusFileMethod.SigmaWinFileProjectTypeMismatched -= ReadSigmaWinPlusFileMethod_SigmaWinFileProjectTypeMismatched;

            ApplicationViewModel.ChangePopup(SigmaWinPlusIncompatibleViewModel);
        }

        /// <summary>
        /// Detaches itself, then re-raises the three limit properties so bindings read them again;
        /// the S-curve, brake delay and regen values are not refreshed here. The success popup
        /// appears only when e is true.
        /// </summary>
        void ReadSigmaWinFile_Complete(object sender, bool e)
        {
            ReadSigmaWinPlusFileMethod.ImportComplete -= ReadSigmaWinFile_Complete;

            FirePropertyChanged("UseLimits");
            FirePropertyChanged("ReverseLimits");
            FirePropertyChanged("ForwardLimits");

            if (e)
            {
                ApplicationViewModel.ChangePopup(UploadSuccessfulViewModel);
            }
        }

        /// <summary>
        /// Assumes Project and its ActiveProject are non-null, since both are dereferenced without
        /// checks.
        /// </summary>
        public override bool Initialize()
        {
            FirePropertyChanged("UseLimits");
            FirePropertyChanged("ReverseLimits");
            FirePropertyChanged("ForwardLimits");
            FirePropertyChanged("SCurveFilter");
            FirePropertyChanged("UseSCurveFilter");

            // Remove-then-add keeps exactly one Project subscription across repeated Initialize
            // calls.
            Project.PropertyChanged -= Project_PropertyChanged;
            Project.PropertyChanged += Project_PropertyChanged;

            // Assigning through the setters applies their caps and writes back: for example, a
            // stored regen resistance of 700 becomes 655.35 in the project as well.
            BrakeDelaySetting = Project.ActiveProject.AxisData.Options.EncoderSettings.BrakeDelaySetting;
            RegenResistance = Project.ActiveProject.AxisData.Options.RegenResistance;

            // EtherCAT controllers get eight rigidity choices, Level_0 to Level_7; every other
            // controller type gets five, Level_0 to Level_4. The list is rebuilt on each call.
            if (Project.ActiveProject.AxisData.ConfigFlag.ControllerType == ControllerTypes.EtherCAT)
            {
                TuninglessRigidity = new ThreadSafeObservableCollection<TuninglessRigidityLevels>()
                {
                    TuninglessRigidityLevels.Level_0,
                    TuninglessRigidityLevels.Level_1,
                    TuninglessRigidityLevels.Level_2,
                    TuninglessRigidityLevels.Level_3,
                    TuninglessRigidityLevels.Level_4,
                    TuninglessRigidityLevels.Level_5,
                    TuninglessRigidityLevels.Level_6,
                    TuninglessRigidityLevels.Level_7,
                };
            }
            else
            {
                TuninglessRigidity = new ThreadSafeObservableCollection<TuninglessRigidityLevels>()
                {
                    TuninglessRigidityLevels.Level_0,
                    TuninglessRigidityLevels.Level_1,
                    TuninglessRigidityLevels.Level_2,
                    TuninglessRigidityLevels.Level_3,
                    TuninglessRigidityLevels.Level_4,
                };
            }

            return base.Initialize();
        }

        /// <summary>
        /// Reacts only to ActiveProject changes: it re-raises the computed properties plus "Power",
        /// then reloads the cached brake delay and regen values through their clamping setters,
        /// which needs the new ActiveProject to be non-null.
        /// </summary>
        void Project_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("ActiveProject"))
            {
                FirePropertyChanged("UseLimits");
                FirePropertyChanged("ReverseLimits");
                FirePropertyChanged("ForwardLimits");
                FirePropertyChanged("SCurveFilter");
                FirePropertyChanged("UseSCurveFilter");
                FirePropertyChanged("Power");
                BrakeDelaySetting = Project.ActiveProject.AxisData.Options.EncoderSettings.BrakeDelaySetting;
                RegenResistance = Project.ActiveProject.AxisData.Options.RegenResistance;
            }
        }

    }
}
