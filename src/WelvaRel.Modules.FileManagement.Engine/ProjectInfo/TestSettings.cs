/*
 * Holds values for test moves: a commanded position, jog acceleration, deceleration and speed, and
 * the step to start from.
 */
using WelvaRel.ProjectInfo;
using GaltaLix.Events;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo
{
    using System;

    [Serializable]
    public class TestSettings : NotifyPropertyChanged, ITestSettings
    {
        private double _CommandedPosition;
        public double CommandedPosition
        {
            get { return _CommandedPosition; }
            set
            {
                SetProperty(ref _CommandedPosition, value);
            }
        }

        private double _JogAcceleration;
        public double JogAcceleration
        {
            get { return _JogAcceleration; }
            set
            {
                // Zero, negative and NaN values are ignored and the old value stays; for example,
                // setting 0 after the default 1 leaves 1. The same applies to deceleration and
                // speed.
                if (value > 0)
                {
                    SetProperty(ref _JogAcceleration, value);
                }
            }
        }

        private double _JogDeceleration;
        public double JogDeceleration
        {
            get { return _JogDeceleration; }
            set
            {
                if (value > 0)
                {
                    SetProperty(ref _JogDeceleration, value);
                }
            }
        }

        private double _JogSpeed;
        public double JogSpeed
        {
            get { return _JogSpeed; }
            set
            {
                if (value > 0)
                {
                    SetProperty(ref _JogSpeed, value);
                }
            }
        }

        /// <summary>
        /// Limited to the Int16 range, -32768 to 32767; no further check is made.
        /// </summary>
        private Int16 _StartingStepNumber;
        public Int16 StartingStepNumber
        {
            get { return _StartingStepNumber; }
            set
            {
                SetProperty(ref _StartingStepNumber, value);
            }
        }
        
        public TestSettings()
        {
            // The defaults pass through the setters, so the jog values of 1 clear the positive
            // check. On load, a stored non-positive jog value is ignored and 1 remains.
            CommandedPosition = 0;
            JogAcceleration = 1;
            JogDeceleration = 1;
            JogSpeed = 1;
            StartingStepNumber = 1;
        }
    }
}
