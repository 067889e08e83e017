/*
 * Holds one axis's settings for XML persistence: Ethernet settings, units, options, external
 * encoder and the current firmware version string. Each child object is exposed twice: an ignored
 * property with a private setter that raises change notification through SetProperty, and an
 * XmlElement twin that the serializer reads and writes. The constructor fills every child with
 * defaults, and deserialization replaces them through the twins.
 */
using System;
using System.Text;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.AxisInfo;
using System.Xml.Serialization;
using WelvaRel.ProjectInfo.AxisInfo;
using GaltaLix.Events;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1
{
	/// <summary>
	/// Class Info object
	/// </summary>
	[Serializable]
	[XmlRoot("AxisData")]
	public class AxisDataV1 : NotifyPropertyChanged
	{
		#region Fields

			/// <summary>
			/// Typed as an interface, which XmlSerializer cannot write, so the concrete-typed
			/// SerializableEthernetSettings stands in for it.
			/// </summary>
			private IEthernetSettingData _EthernetSettings;
			private UnitDataV1 _Units;
			private OptionDataV1 _Options;
			private ExternalEncoderDataV1 _ExternalEncoder;

			/// <summary>
			/// Has no XmlIgnore, so it is serialized directly under its property name; the
			/// constructor starts it empty.
			/// </summary>
			private string _CurrentFirmwareVersion;

		#endregion Fields

		#region Properties

			/// <summary>
			/// Network Settings
			/// </summary>
			[XmlIgnore]
			public IEthernetSettingData EthernetSettings
			{
				get { return _EthernetSettings; }
				private set { SetProperty<IEthernetSettingData>(ref _EthernetSettings, value, "EthernetSettings"); }
			}

			/// <summary>
			/// SerializableEthernetSettings
			/// </summary>
			[XmlElement("EthernetSettings")]
			public EthernetSettingData SerializableEthernetSettings
			{
				// The as cast yields null when the held object is some other IEthernetSettingData
				// implementation, so only EthernetSettingData instances reach the file.
				get { return EthernetSettings as EthernetSettingData; }
				// Deserialization assigns here, replacing the constructor's default and raising
				// EthernetSettings change notification.
				set { EthernetSettings = value; }
			}

			/// <summary>
			/// Units
			/// </summary>
			[XmlIgnore]
			public UnitDataV1 Units
			{
				get { return _Units; }
				private set { SetProperty<UnitDataV1>(ref _Units, value, "Units"); }
			}

			/// <summary>
			/// Serializable Units
			/// </summary>
			[XmlElement("Units")]
			public UnitDataV1 SerializableUnits
			{
				get { return Units; }
				set { Units = value; }
			}

			/// <summary>
			/// Options
			/// </summary>
			[XmlIgnore]
			public OptionDataV1 Options
			{
				get { return _Options; }
				private set { SetProperty<OptionDataV1>(ref _Options, value, "Options"); }
			}

			/// <summary>
			/// Serializable Options
			/// </summary>
			[XmlElement("Options")]
			public OptionDataV1 SerializableOptions
			{
				get { return Options; }
				set { Options = value; }
			}

			/// <summary>
			/// External Encoder
			/// </summary>
			[XmlIgnore]
			public ExternalEncoderDataV1 ExternalEncoder
			{
				get { return _ExternalEncoder; }
				private set { SetProperty<ExternalEncoderDataV1>(ref _ExternalEncoder, value, "ExternalEncoder"); }
			}

			/// <summary>
			/// Serializable External Encoder
			/// </summary>
			[XmlElement("ExternalEncoder")]
			public ExternalEncoderDataV1 SerializableExternalEncoder
			{
			    get { return ExternalEncoder; }
			    set { ExternalEncoder = value; }
			}

			/// <summary>
			/// Current Loaded Firmware
			/// </summary>
			public string CurrentFirmwareVersion
			{
				get { return _CurrentFirmwareVersion; }
				set { SetProperty<string>(ref _CurrentFirmwareVersion, value, "CurrentFirmwareVersion"); }
			}
			#endregion Properties
		#region Constructor

		/// <summary>
		/// Default
		/// </summary>
		public AxisDataV1()
		{
			// XmlSerializer runs this constructor before it assigns any elements, so any element
			// absent from a file keeps the default created here.
			EthernetSettings = new EthernetSettingData();
			Units = new UnitDataV1();
			Options = new OptionDataV1();
			ExternalEncoder = new ExternalEncoderDataV1();
			CurrentFirmwareVersion = String.Empty;
		}
		#endregion Constructor
	}
}
