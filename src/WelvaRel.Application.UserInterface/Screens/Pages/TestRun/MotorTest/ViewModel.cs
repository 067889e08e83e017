/*
 * Motor test sub-page view model that connects buttons and settings to controller tags. Initialize
 * looks up each tag by Id in the imported engine's tag list and seeds the jog and position tags
 * from the active project's test settings. Deinitialize copies positive values from those tags
 * back into the settings, so they carry over to the next visit. Button commands write true to
 * command tags or toggle the servo tag. The jog press properties mirror the button state into the
 * jog tags. Test mode changes go through warning popups instead of writing the tag here.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using GaltaLix;
using WelvaRel.ProjectInfo;
using AlarmReference = WelvaRel.Application.UserInterface.Screens.Popups.AlarmReference;
using DisableTestModeWarning = WelvaRel.Application.UserInterface.Screens.Popups.DisableTestModeWarning;
using EnableTestModeWarning = WelvaRel.Application.UserInterface.Screens.Popups.EnableTestModeWarning;
using WelvaRel.IndexerCommunication;
using Application = WelvaRel.Application;
using System;
using System.Threading;
using System.Linq;

namespace WelvaRel.Application.UserInterface.Screens.Pages.TestRun.MotorTest
{
    [Export]
    public class ViewModel : SubPageViewModel
    {
        #region Private Fields

        //Projects
        private IProject _Project;
        /// <summary>
        /// Holds the controller tag list that Initialize searches by Id.
        /// </summary>
        private IEngineProperties _IndexerEngine;

        /// <summary>
        /// These hold the jog button press state; their setters also write it to the jog command
        /// tags.
        /// </summary>
        private bool _IsJogForwardPressed;
        private bool _IsJogReversePressed;

        //User Defined Tags
        private ITag _TestModeEnabledTag;
        private ITag _JogAccelTag;
        private ITag _JogDecelTag;
        private ITag _JogSpeedTag;
        private ITag _JogForwardCmdTag;
        private ITag _JogReverseCmdTag;

        //Motion Controller Tags
        private ITag _CmdPositionTag;
        private ITag _MoveCmdTag;
        private ITag _SetZeroCmdTag;
        private ITag _SetExtEncZeroCmdTag;

        //Motion and Status Tags
        private ITag _ServoOnCmdTag;
        private ITag _AbortTag;
        private ITag _ServoOnStatusTag;

        //Popup ViewModels
        private DisableTestModeWarning.ViewModel _DisableTestModeWarningViewModel;
        private EnableTestModeWarning.ViewModel _EnableTestModeWarningViewModel;

        #endregion Private Fields

        #region Import

        [Import]
        public IProject Project
        {
            get { return _Project; }
            protected set { SetProperty(ref _Project, value); }
        }
        [Import]
        public IEngineProperties IndexerEngine
        {
            get { return _IndexerEngine; }
            set { SetProperty(ref _IndexerEngine, value); }
        }

        #endregion Import

        #region Public Properties

        public bool IsJogForwardPressed
        {
            get { return _IsJogForwardPressed; }
            set
            {
                // The tag is written on every assignment, even when the value is unchanged. The
                // null check covers calls made before Initialize has found the tag, such as those
                // from the constructor.
                SetProperty(ref _IsJogForwardPressed, value);
                if (JogForwardCmdTag != null) {
                    JogForwardCmdTag.WriteValue = value;
                }
            }
        }

        public bool IsJogReversePressed
        {
            get { return _IsJogReversePressed; }
            set
            {
                SetProperty(ref _IsJogReversePressed, value);
                if (JogReverseCmdTag != null) {
                    JogReverseCmdTag.WriteValue = value;
                }
            }
        }
        //User Defined Tags
        public ITag TestModeEnabledTag
        {
            get { return _TestModeEnabledTag; }
            set { SetProperty(ref _TestModeEnabledTag, value); }
        }
        public ITag JogAccelTag
        {
            get { return _JogAccelTag; }
            set { SetProperty(ref _JogAccelTag, value); }
        }
        public ITag JogDecelTag
        {
            get { return _JogDecelTag; }
            set { SetProperty(ref _JogDecelTag, value); }
        }
        public ITag JogSpeedTag
        {
            get { return _JogSpeedTag; }
            set { SetProperty(ref _JogSpeedTag, value); }
        }
        public ITag JogForwardCmdTag
        {
            get { return _JogForwardCmdTag; }
            set { SetProperty(ref _JogForwardCmdTag, value); }
        }
        public ITag JogReverseCmdTag
        {
            get { return _JogReverseCmdTag; }
            set { SetProperty(ref _JogReverseCmdTag, value); }
        }

        //Motion Controller Tags
        public ITag CmdPositionTag
        {
            get { return _CmdPositionTag; }
            set { SetProperty(ref _CmdPositionTag, value); }
        }
        public ITag MoveCmdTag
        {
            get { return _MoveCmdTag; }
            set { SetProperty(ref _MoveCmdTag, value); }
        }
        public ITag SetZeroCmdTag
        {
            get { return _SetZeroCmdTag; }
            set { SetProperty(ref _SetZeroCmdTag, value); }
        }
        public ITag SetExtEncZeroCmdTag
        {
            get { return _SetExtEncZeroCmdTag; }
            set { SetProperty(ref _SetExtEncZeroCmdTag, value); }
        }
        public ITag ServoOnCmdTag
        {
            get { return _ServoOnCmdTag; }
            set { SetProperty(ref _ServoOnCmdTag, value); }
        }
        public ITag AbortTag
        {
            get { return _AbortTag; }
            set { SetProperty(ref _AbortTag, value); }
        }

        //Motion and Status Tags
        public ITag ServoOnStatusTag
        {
            get { return _ServoOnStatusTag; }
            set { SetProperty(ref _ServoOnStatusTag, value); }
        }

        //Popup ViewModel Property
        [Import]
        public DisableTestModeWarning.ViewModel DisableTestModeWarningViewModel
        {
            get { return _DisableTestModeWarningViewModel; }
            private set { SetProperty(ref _DisableTestModeWarningViewModel, value); }
        }

        [Import]
        public EnableTestModeWarning.ViewModel EnableTestModeWarningViewModel
        {
            get { return _EnableTestModeWarningViewModel; }
            private set { SetProperty(ref _EnableTestModeWarningViewModel, value); }
        }

        /// <summary>
        /// Shown through ApplicationViewModel.ChangePopup when OpenAlarmReferenceCommand executes.
        /// </summary>
        [Import]
        public AlarmReference.ViewModel AlarmReferenceViewModel;

        //Button commands
        public ICommand StopMoveCommand { get; private set; }
        public ICommand MoveToPositionCommand { get; private set; }
        public ICommand ResetCurrentPositionCommand { get; private set; }
        public ICommand ResetCurrentExtEncPositionCommand { get; private set; }
        public ICommand EnableServoCommand { get; private set; }
        public ICommand EnableTestModeCommand { get; private set; }
        public ICommand OpenAlarmReferenceCommand { get; protected set; }

        #endregion Public Properties

        #region Constructor

        public ViewModel()
        {
            // The handlers below use their tags directly with no null check. They rely on
            // Initialize having found each tag; if a tag was not found, the handler throws
            // NullReferenceException.
            OpenAlarmReferenceCommand = new RelayCommand(p =>
            {
                ApplicationViewModel.ChangePopup(AlarmReferenceViewModel);
            });
            StopMoveCommand = new RelayCommand(p =>
            {
                // Only true is written to this tag, and no code in this class writes false back to
                // it.
                AbortTag.WriteValue = true;
            });
            MoveToPositionCommand = new RelayCommand(p =>
            {
                MoveToPosition();
            });
            ResetCurrentPositionCommand = new RelayCommand(p =>
            {
                ResetCurrentPosition();
            });
            ResetCurrentExtEncPositionCommand = new RelayCommand(p =>
            {
                ResetCurrentEncoderPosition();
            });
            EnableServoCommand = new RelayCommand(p =>
            {
                EnableServo();
            });
            EnableTestModeCommand = new RelayCommand(p =>
            {
                EnableTestMode();
            });

            // The tags are still null at this point, so these assignments only set the backing
            // fields.
            IsJogForwardPressed = false;
            IsJogReversePressed = false;
        }

        #endregion Constructor

        #region Implemented Methods

        /// <summary>
        /// Project and IndexerEngine must already be imported when this runs. FirstOrDefault leaves
        /// a property null when no tag has the matching Id; the guarded writes and the direct uses
        /// in the commands depend on that.
        /// </summary>
        public override bool Initialize()
        {
            //User DefinedTags
            TestModeEnabledTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.TestModeEnabled);
            ServoOnCmdTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.ServoOnCmd);

            JogAccelTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.JogAcceleration);
            JogDecelTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.JogDeceleration);
            JogSpeedTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.JogSpeed);
            JogForwardCmdTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.JogForward);
            JogReverseCmdTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.JogReverse);
            AbortTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.Abort);

            //Motion Controller Tags
            CmdPositionTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.CommandedPosition);
            MoveCmdTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.Move);
            SetZeroCmdTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.SetZero);
            SetExtEncZeroCmdTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.SetExtZero);

            //Motion and Status Tags
            ServoOnStatusTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.IsServoOn);

            // A setting whose magnitude is 0.0001 or less counts as unset and is not written, so
            // the tag keeps its current value. For example, a JogSpeed of 0 is skipped, while 12.5
            // or -5 is written.
            if (JogAccelTag != null && Math.Abs(Project.ActiveProject.TestSettings.JogAcceleration) > 0.0001) {
                JogAccelTag.WriteValue = Project.ActiveProject.TestSettings.JogAcceleration;
            }
            if (JogDecelTag != null && Math.Abs(Project.ActiveProject.TestSettings.JogDeceleration) > 0.0001) {
                JogDecelTag.WriteValue = Project.ActiveProject.TestSettings.JogDeceleration;
            }
            if (JogSpeedTag != null && Math.Abs(Project.ActiveProject.TestSettings.JogSpeed) > 0.0001) {
                JogSpeedTag.WriteValue = Project.ActiveProject.TestSettings.JogSpeed;
            }
            if (CmdPositionTag != null && Math.Abs(Project.ActiveProject.TestSettings.CommandedPosition) > 0.0001) {
                CmdPositionTag.WriteValue = Project.ActiveProject.TestSettings.CommandedPosition;
            }
            // The base initialization runs only after the tags are found and seeded.
            return base.Initialize();
        }

        /// <summary>
        /// Saves the current write values of the jog and position tags into the active project's
        /// test settings, so the next Initialize can restore them.
        /// </summary>
        public override bool Deinitialize()
        {
            // The cast unboxes WriteValue and needs a boxed double. Only values above zero are
            // saved, so a tag holding -5 leaves the stored setting unchanged, even though
            // Initialize writes a stored -5 to the tag.
            if (JogAccelTag != null && (double) JogAccelTag.WriteValue > 0) {
                Project.ActiveProject.TestSettings.JogAcceleration = (double)JogAccelTag.WriteValue;
            }
            if (JogDecelTag != null && (double) JogDecelTag.WriteValue > 0) {
                Project.ActiveProject.TestSettings.JogDeceleration = (double)JogDecelTag.WriteValue;
            }
            if (JogSpeedTag != null && (double) JogSpeedTag.WriteValue > 0) {
                Project.ActiveProject.TestSettings.JogSpeed = (double)JogSpeedTag.WriteValue;
            }
            if (CmdPositionTag != null && (double) CmdPositionTag.WriteValue > 0) {
                Project.ActiveProject.TestSettings.CommandedPosition = (double)CmdPositionTag.WriteValue;
            }
            return base.Deinitialize();
        }

        #endregion Implemented Methods

        #region Methods

        #region Test Mode Window

        /// <summary>
        /// Toggles from the state the controller reports in ReadValue, not from the last value
        /// written. A reported true writes false; a reported false writes true. ReadValue must hold
        /// a boxed bool, or the cast throws.
        /// </summary>
        private void EnableServo()
        {
            if ((bool)ServoOnCmdTag.ReadValue) {
                ServoOnCmdTag.WriteValue = false;
            } else {
                ServoOnCmdTag.WriteValue = true;
            }
        }

        /// <summary>
        /// The popup is chosen from the state the controller reports: with test mode off the
        /// enable warning, with it on the disable warning. The popup writes the tag.
        /// </summary>
        private void EnableTestMode()
        {
            // ReadValue must hold a boxed bool, or the cast throws; this method only reads the
            // tag.
            var enable = !(bool)TestModeEnabledTag.ReadValue;
            if (enable) {
                ApplicationViewModel.ChangePopup(EnableTestModeWarningViewModel);
            } else {
                ApplicationViewModel.ChangePopup(DisableTestModeWarningViewModel);
            }
        }

        #endregion Test Mode Window

        #region Control Button Actions

        /// <summary>
        /// Waits one second on whichever thread executes the command, so the caller is held for
        /// that time, and then writes true to the move tag. It writes only the move tag;
        /// CmdPositionTag keeps whatever value it was given earlier.
        /// </summary>
        private void MoveToPosition()
        {
            Thread.Sleep(1000);
            MoveCmdTag.WriteValue = true;
        }

        #region Reset Position

        /// <summary>
        /// Both reset methods only write true to their set-zero tags, and nothing in this class
        /// writes false back to them.
        /// </summary>
        private void ResetCurrentPosition()
        {
            SetZeroCmdTag.WriteValue = true;
        }

        private void ResetCurrentEncoderPosition()
        {
            SetExtEncZeroCmdTag.WriteValue = true;
        }

        #endregion Reset Position

        #endregion Control Button Actions

        #endregion Methods
    }
}
