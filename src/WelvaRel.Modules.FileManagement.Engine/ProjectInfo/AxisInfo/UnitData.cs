/*
 * Holds an axis's unit settings: a distance unit, a load type, and nested transmission and load
 * objects. As in OptionData, each nested object sits behind an XmlIgnore interface property with a
 * private setter and is serialized through a concrete-typed twin. New instances get meter, a
 * permanent-magnet AC motor type, transmission counts of 1 and 1, and load values 1, 1 and 20. The
 * version 1 constructor carries fields over from older unit data.
 */
using System;
using System.Xml.Serialization;
using GaltaLix.Events;
using WelvaRel.ProjectInfo.AxisInfo;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.AxisInfo
{
    [Serializable]
    public class UnitData : NotifyPropertyChanged, IUnitData
    {
        #region Distance Unit Selection

        private DistanceUnits _DistanceUnit;

        public DistanceUnits DistanceUnit
        {
            get
            {
                return _DistanceUnit;
            }
            set
            {
                SetProperty(ref _DistanceUnit, value);
            }
        }

        #endregion

        #region Transmission Settings

        private ITransmissionData _TransmissionSettings;

        [XmlIgnore]
        public ITransmissionData TransmissionSettings
        {
            get
            {
                return _TransmissionSettings;
            }
            private set
            {
                SetProperty(ref _TransmissionSettings, value);
            }

        }

        [XmlElement("TransmissionSettings")]
        public TransmissionData SerializableTransmissionSettings
        {
            // Returns null if the stored object is not a TransmissionData. The setter swaps in the
            // whole object read from the TransmissionSettings element.
            get { return (TransmissionSettings as TransmissionData); }
            set { TransmissionSettings = value; }
        }

        #endregion

        #region Load Settings

        private ILoadData _LoadSettings;

        [XmlIgnore]
        public ILoadData LoadSettings
        {
            get
            {
                return _LoadSettings;
            }
            private set
            {
                SetProperty(ref _LoadSettings, value);
            }
        }

        [XmlElement("LoadSettings")]
        public LoadData SerializableLoadSettings
        {
            get { return LoadSettings as LoadData; }
            set { LoadSettings = value; }
        }

        #endregion

        #region Servo Load Status
        private LoadTypes _LoadType;

        /// <summary>
        /// User defined load type setting
        /// </summary>
        public LoadTypes LoadType
        {
            get { return _LoadType; }
            set { SetProperty(ref _LoadType, value); }
        }
        #endregion

        public UnitData()
        {
            TransmissionSettings = new TransmissionData();
            // These are the same values as LoadData's parameterless constructor, passed
            // explicitly.
            LoadSettings = new LoadData(1, 1, 20);
            LoadType = LoadTypes.PermanentMagnetAcMotor;
            DistanceUnit = DistanceUnits.Meter;
        }

        public UnitData(UnitDataV1 oldUnitData)
        {
            // The old transmission object is assigned directly, while load settings go through
            // LoadData's conversion, which resets the scale pitch to 20.
            TransmissionSettings = oldUnitData.TransmissionSettings;
            LoadSettings = new LoadData(oldUnitData.LoadSettings);
            LoadType = oldUnitData.LoadType;
            DistanceUnit = oldUnitData.DistanceUnit;
        }
    }
}
