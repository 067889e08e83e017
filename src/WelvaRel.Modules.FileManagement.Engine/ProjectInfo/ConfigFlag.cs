/*
 * Holds four choices that describe an axis setup (controller, voltage, communication and load
 * type), each an enum stored through SetProperty; the parameterless form exists because
 * XmlSerializer needs it to build instances on load.
 */
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.AxisInfo;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;
using GaltaLix.Events;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo
{
    using System;

    [Serializable]
    public class ConfigFlag : NotifyPropertyChanged, IConfigFlag
    {
        #region Properties

        private ControllerTypes _ControllerType;
        public ControllerTypes ControllerType
        {
            get { return _ControllerType; }
            set
            {
                SetProperty(ref _ControllerType, value);
            }
        }

        private VoltageTypes _VoltageType;
        public VoltageTypes VoltageType
        {
            get { return _VoltageType; }
            set
            {
                SetProperty(ref _VoltageType, value);
            }
        }
        
        private CommunicationTypes _CommunicationType;
        public CommunicationTypes CommunicationType
        {
            get { return _CommunicationType; }
            set
            {
                SetProperty(ref _CommunicationType, value);
            }
        }

        /// <summary>
        /// Named MotionType but holds a LoadTypes value; the constructor's motionType argument
        /// feeds it.
        /// </summary>
        private LoadTypes _MotionType;
        public LoadTypes MotionType
        {
            get { return _MotionType; }
            set
            {
                SetProperty(ref _MotionType, value);
            }
        }
        #endregion

        /// <summary>
        /// Defaults are Indexer controller, Network communication, Rotary load and Low_Voltage.
        /// AxisData's upgrade constructor passes the same values.
        /// </summary>
        public ConfigFlag() : this(ControllerTypes.Indexer, CommunicationTypes.Network, LoadTypes.Rotary, VoltageTypes.Low_Voltage) { }

        /// <summary>
        /// Arguments come in the order controller, communication, load, voltage, which differs from
        /// the property order above, so positional calls must follow this signature. No value is
        /// checked, so any enum value, defined or not, is stored.
        /// </summary>
        public ConfigFlag(ControllerTypes controllerType, CommunicationTypes communicationType, LoadTypes motionType, VoltageTypes voltageType)
        {
            VoltageType = voltageType;
            ControllerType = controllerType;
            CommunicationType = communicationType;
            MotionType = motionType;
        }
    }
}
