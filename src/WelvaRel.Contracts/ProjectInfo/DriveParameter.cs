/*
 * A single drive parameter entry, marked Serializable. Each of its three setters hands its backing
 * field to the base class's SetProperty rather than assigning it directly.
 */
using System;
using GaltaLix.Events;

namespace WelvaRel.ProjectInfo
{
    /// <summary>
    /// One drive parameter, kept in the project file as a "param" element.
    /// </summary>
    [Serializable]
    public class DriveParameter : NotifyPropertyChanged, IDriveParameter
    {
        #region Properties

        private uint _Parameter;
        public uint Parameter
        {
            get { return _Parameter; }
            set { SetProperty(ref _Parameter, value); }
        }

        private int _Value;
        public int Value
        {
            get { return _Value; }
            set { SetProperty(ref _Value, value); }
        }

        private DriveParameterTypes _ParameterType;
        public DriveParameterTypes ParameterType
        {
            get { return _ParameterType; }
            set { SetProperty(ref _ParameterType, value); }
        }
        #endregion

        /// <summary>
        /// Leaves Parameter and Value at 0 and ParameterType at Uint16, the enum's first member.
        /// </summary>
        public DriveParameter() { }

        /// <summary>
        /// Assigns through the property setters, not the fields, so SetProperty also runs for the
        /// initial values.
        /// </summary>
        public DriveParameter(uint parameter, int value, DriveParameterTypes parameterType)
        {
            Parameter = parameter;
            Value = value;
            ParameterType = parameterType;
        }
    }
}
