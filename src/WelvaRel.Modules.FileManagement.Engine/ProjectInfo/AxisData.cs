/*
 * Holds one axis's settings as five sub-objects plus a firmware version string, and lets
 * XmlSerializer read and write them. Each sub-object sits behind an interface-typed property
 * marked XmlIgnore, paired with a concrete-typed Serializable property that the serializer uses
 * instead. That getter casts with as, so an implementation of another class reads as null and is
 * left out on save. The parameterless constructor gives every part a fresh default, so a load only
 * replaces what the XML holds. The second constructor turns a version 1 axis record into this
 * form.
 */
using System.Xml.Serialization;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.AxisInfo;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;
using GaltaLix.Events;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo
{
    using System;

    [Serializable]
    public class AxisData : NotifyPropertyChanged, IAxisData
    {
        #region Properties
        private IConfigFlag _ConfigFlag;
        [XmlIgnore]
        public IConfigFlag ConfigFlag
        {
            get { return _ConfigFlag; }
            set
            {
                SetProperty(ref _ConfigFlag, value);
            }
        }

        /// <summary>
        /// On load the serializer builds a ConfigFlag and passes it here, which replaces the
        /// default set in the constructor.
        /// </summary>
        [XmlElement("ConfigFlag")]
        public ConfigFlag SerializableConfigFlag
        {
            get { return ConfigFlag as ConfigFlag; }
            set { ConfigFlag = value; }
        }

        private IEthernetSettingData _EthernetSettings;
        [XmlIgnore]
        public IEthernetSettingData EthernetSettings
        {
            get { return _EthernetSettings; }
            // The setter is private, so outside code can replace these settings only through
            // SerializableEthernetSettings; the same holds for Units, Options and ExternalEncoder.
            private set
            {
                SetProperty(ref _EthernetSettings, value);
            }
        }

        [XmlElement("EthernetSettings")]
        public EthernetSettingData SerializableEthernetSettings
        {
            get { return EthernetSettings as EthernetSettingData; }
            set { EthernetSettings = value; }
        }
        
        private IUnitData _Units;
        [XmlIgnore]
        public IUnitData Units
        {
            get { return _Units; }
            private set
            {
                SetProperty(ref _Units, value);
            }
        }

        [XmlElement("Units")]
        public UnitData SerializableUnits
        {
            get { return Units as UnitData; }
            set { Units = value; }
        }

        private IOptionData _Options;
        [XmlIgnore]
        public IOptionData Options
        {
            get { return _Options; }
            private set
            {
                SetProperty(ref _Options, value);
            }
        }

        [XmlElement("Options")]
        public OptionData SerializableOptions
        {
            get { return Options as OptionData; }
            set { Options = value; }
        }

        private IExternalEncoderData _ExternalEncoder;
        [XmlIgnore]
        public IExternalEncoderData ExternalEncoder
        {
            get { return _ExternalEncoder; }
            private set
            {
                SetProperty(ref _ExternalEncoder, value);
            }
        }

        [XmlElement("ExternalEncoder")]
        public ExternalEncoderData SerializableExternalEncoder
        {
            get { return ExternalEncoder as ExternalEncoderData; }
            set { ExternalEncoder = value; }
        }

        /// <summary>
        /// Stored as a plain string and serialized directly, with no interface wrapper; it defaults
        /// to empty rather than null.
        /// </summary>
        private string _CurrentFirmwareVersion;
        public string CurrentFirmwareVersion
        {
            get { return _CurrentFirmwareVersion; }
            set
            {
                SetProperty(ref _CurrentFirmwareVersion, value);
            }
        }
        #endregion

        public AxisData()
        {
            ConfigFlag = new ConfigFlag();
            EthernetSettings = new EthernetSettingData();
            Units = new UnitData();
            Options = new OptionData();
            ExternalEncoder = new ExternalEncoderData();
            CurrentFirmwareVersion = string.Empty;
        }

        public AxisData(AxisDataV1 oldAxisData)
        {
            // The old record's flags are not carried over; these fixed values are used for every
            // upgraded axis.
            ConfigFlag = new ConfigFlag(ControllerTypes.Indexer, CommunicationTypes.Network, LoadTypes.Rotary, VoltageTypes.Low_Voltage);
            // Ethernet settings are assigned as they are, while units, options and encoder are
            // rebuilt through constructors that take the old parts.
            EthernetSettings = oldAxisData.EthernetSettings;
            Units = new UnitData(oldAxisData.Units);
            Options = new OptionData(oldAxisData.Options);
            ExternalEncoder = new ExternalEncoderData(oldAxisData.ExternalEncoder);
            CurrentFirmwareVersion = oldAxisData.CurrentFirmwareVersion;
        }
    }
}
