/*
 * Holds an axis's S-curve profile settings: an on/off flag and a filter value that its setter
 * clamps to the range 0.05 to 5. The defaults are off and 0.1.
 */
using System;

using GaltaLix.Events;

using WelvaRel.ProjectInfo.AxisInfo;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.AxisInfo
{
    /// <summary>
    /// Card S Curve velocity profile settings
    /// </summary>
    [Serializable]
    public class SCurveData : NotifyPropertyChanged, ISCurveData
    {
        #region UseSCurveFilter

        private bool _UseSCurveFilter;

        public bool UseSCurveFilter
        {
            get
            {
                return _UseSCurveFilter;
            }
            set
            {
                SetProperty(ref _UseSCurveFilter, value);
            }
        }
        #endregion

        #region SCurveFilter

        private double _SCurveFilter;

        public double SCurveFilter
        {
            get
            {
                return _SCurveFilter;
            }
            set
            {
                // Values outside the range store the nearest bound, so 0.01 becomes 0.05 and 7
                // becomes 5. Values inside the range are stored unrounded.
                if (value < 0.05)
                {
                    SetProperty(ref _SCurveFilter, 0.05);
                }
                else if (value > 5)
                {
                    SetProperty(ref _SCurveFilter, 5);
                }
                else
                {
                    SetProperty(ref _SCurveFilter, value);
                }
            }
        }

        #endregion

        public SCurveData()
        {
            // Both defaults go through the setters, and 0.1 lies inside the range, so it is kept.
            UseSCurveFilter = false;
            SCurveFilter = .1;
        }
    }
}
