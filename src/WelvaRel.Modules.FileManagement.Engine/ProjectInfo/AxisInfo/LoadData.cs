/*
 * Holds three load parameters for an axis and checks each in its setter. The two counts accept
 * only positive values, and the scale pitch is clamped and rounded. An instance can be built with
 * defaults, from explicit values, or from the version 1 load record, in which case the pitch is
 * reset rather than copied.
 */
using System;

using GaltaLix.Events;

using WelvaRel.ProjectInfo.AxisInfo;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.AxisInfo
{
    [Serializable]
    public class LoadData : NotifyPropertyChanged, ILoadData
    {
        private double _FeedConstant;

        public double FeedConstant
        {
            get { return _FeedConstant; }
            set
            {
                // Zero or negative input is ignored and the previous value stays, so a constructor
                // argument of 0 leaves the field at its default of 0.
                if (value > 0)
                    SetProperty(ref _FeedConstant, value);
            }
        }

        private double _MachineCycle;

        public double MachineCycle
        {
            get { return _MachineCycle; }
            set
            {
                if (value > 0)
                    SetProperty(ref _MachineCycle, value);
            }
        }

        private double _LinearScalePitch;

        public double LinearScalePitch
        {
            get
            {
                return _LinearScalePitch;
            }

            set
            {
                // Values above 65536 store 65536 and values below 0.01 store 0.01, and both return
                // before any rounding.
                if (value > 65536)
                {
                    SetProperty(ref _LinearScalePitch, 65536);
                    return;
                }
                else if (value < 0.01)
                {
                    SetProperty(ref _LinearScalePitch, .01);
                    return;
                }

                // In-range values keep two decimals, so 20.456 becomes 20.46; Math.Round rounds
                // exact midpoints to even by default.
                value = Math.Round(value, 2);
                SetProperty(ref _LinearScalePitch, value);
            }
        }

        public LoadData()
            : this(1, 1, 20)
        {
            
        }

        public LoadData(int feedConstant, int machineCycle, double encoderPitch)
        {
            FeedConstant = feedConstant;
            MachineCycle = machineCycle;
            LinearScalePitch = encoderPitch;
        }
        public LoadData(LoadDataV1 oldLoadData)
        {
            FeedConstant = oldLoadData.FeedConstant;
            MachineCycle = oldLoadData.MachineCycle;
            // The version 1 record's pitch is not read, so every converted load gets 20, the same
            // as the parameterless constructor.
            LinearScalePitch = 20; 
        }
    }
}
