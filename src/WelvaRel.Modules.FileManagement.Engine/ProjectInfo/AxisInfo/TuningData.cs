/*
 * Holds an axis's tuning choices: two flags, a rigidity level and a load level. The setters do no
 * validation and pass every value to SetProperty, so any enum value is accepted, including one
 * outside the declared members.
 */
using System;

using GaltaLix.Events;

using WelvaRel.ProjectInfo.AxisInfo;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.AxisInfo
{
    [Serializable]
    public class TuningData : NotifyPropertyChanged, ITuningData
    {
        #region UseTuninglessMode

        private bool _UseTuninglessMode;

        public bool UseTuninglessMode
        {
            get
            {
                return _UseTuninglessMode;
            }
            set
            {
                SetProperty(ref _UseTuninglessMode, value);
            }
        }

        #endregion

        #region UseVelocityFeedForward

        private bool _UseVelocityFeedForward;

        public bool UseVelocityFeedForward
        {
            get
            {
                return _UseVelocityFeedForward;
            }
            set
            {
                SetProperty(ref _UseVelocityFeedForward, value);
            }
        }

        #endregion

        #region TuninglessRigidityLevel

        private TuninglessRigidityLevels _TuninglessRigidityLevel;

        public TuninglessRigidityLevels TuninglessRigidityLevel
        {
            get
            {
                return _TuninglessRigidityLevel;
            }
            set
            {
                SetProperty(ref _TuninglessRigidityLevel, value);
            }
        }

        #endregion

        #region LoadLevel

        /// <summary>
        /// This load level is a separate enum from UnitData's LoadType and is stored independently
        /// of it.
        /// </summary>
        private LoadLevels _LoadLevel;

        public LoadLevels LoadLevel
        {
            get
            {
                return _LoadLevel;
            }
            set
            {
                SetProperty(ref _LoadLevel, value);
            }
        }
        #endregion

        public TuningData()
        {
            // Defaults for a new axis: tuningless mode and velocity feed forward on, rigidity
            // Level_4 and load Light. Deserialization overwrites them with any values present in
            // the stored data.
            UseTuninglessMode = true;
            UseVelocityFeedForward = true;
            TuninglessRigidityLevel = TuninglessRigidityLevels.Level_4;
            LoadLevel = LoadLevels.Light;
        }
    }
}
