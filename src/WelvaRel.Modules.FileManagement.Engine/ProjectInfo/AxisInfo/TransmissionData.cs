/*
 * Holds a pair of revolution counts for an axis transmission; both start at 1 and accept only
 * positive values.
 */
using System;

using GaltaLix.Events;

using WelvaRel.ProjectInfo.AxisInfo;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.AxisInfo
{
    [Serializable]
    public class TransmissionData : NotifyPropertyChanged, ITransmissionData
    {
        private double _InputRevs;

        public double InputRevs
        {
            get { return _InputRevs; }
            set
            {
                // Zero or negative values are ignored, so after construction neither count is ever
                // 0 or negative.
                if (value > 0)
                    SetProperty(ref _InputRevs, value);
            }
        }

        private double _OutputRevs;

        public double OutputRevs
        {
            get { return _OutputRevs; }
            set
            {
                if (value > 0)
                    SetProperty(ref _OutputRevs, value);
            }
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TransmissionData"/> class.
        /// </summary>
        public TransmissionData()
        {
            InputRevs = 1;
            OutputRevs = 1;
        }
    }
}
