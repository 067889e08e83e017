using System;
using System.Xml.Serialization;
using GaltaLix.Events;
using WelvaRel.ProjectInfo.AxisInfo;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.AxisInfo;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1
{
	/// <summary>
	/// Class Units object
	/// </summary>
	[Serializable]
	[XmlRoot("UnitData")]
	public class UnitDataV1 : NotifyPropertyChanged
	{
		#region Fields

			/// <summary>
			/// Distance Unit
			/// </summary>
			private DistanceUnits _DistanceUnit;

			/// <summary>
			/// Transmission Settings
			/// </summary>
			private ITransmissionData _TransmissionSettings;

			/// <summary>
			/// Load Settings
			/// </summary>
			private LoadDataV1 _LoadSettings;

			/// <summary>
			/// Load Type
			/// </summary>
			private LoadTypes _LoadType;

		#endregion Fields

		#region Properties

			/// <summary>
			/// Distance Unit
			/// </summary>
			public DistanceUnits DistanceUnit
			{
				get { return _DistanceUnit; }
				set { SetProperty<DistanceUnits>(ref _DistanceUnit, value, "DistanceUnit"); }
			}

			/// <summary>
			/// Transmission Settings
			/// </summary>
			[XmlIgnore]
			public ITransmissionData TransmissionSettings
			{
				get { return _TransmissionSettings; }
				private set { SetProperty<ITransmissionData>(ref _TransmissionSettings, value, "TransmissionSettings"); }
			}

			/// <summary>
			/// SerializableTransmissionSettings
			/// </summary>
			[XmlElement("TransmissionSettings")]
			public TransmissionData SerializableTransmissionSettings
			{
				get { return TransmissionSettings as TransmissionData; }
				set { TransmissionSettings = value; }
			}

			/// <summary>
			/// Load Settings
			/// </summary>
			[XmlIgnore]
			public LoadDataV1 LoadSettings
			{
				get { return _LoadSettings; }
				private set { SetProperty<LoadDataV1>(ref _LoadSettings, value, "LoadSettings"); }
			}

			/// <summary>
			/// Serializable Load
			/// </summary>
			[XmlElement("LoadSettings")]
			public LoadDataV1 SerializableLoadSettings
			{
				get { return LoadSettings; }
				set { LoadSettings = value; }
			}

			/// <summary>
			/// Load Type
			/// </summary>
			public LoadTypes LoadType
			{
				get { return _LoadType; }
				set { SetProperty<LoadTypes>(ref _LoadType, value, "LoadType"); }
			}

		#endregion Properties

		#region Constructor

		/// <summary>
		/// Default Constructor
		/// </summary>
		public UnitDataV1()
		{
			// Both child objects are created before any file data is applied. A LoadSettings
			// element in the file replaces this instance through the Serializable setter.
			TransmissionSettings = new TransmissionData();
			LoadSettings = new LoadDataV1(1, 1);

		    // LoadType and DistanceUnit default to Transmission and cm, the same defaults
		    // ExternalEncoderDataV1 uses.
		    LoadType = LoadTypes.Transmission;
		    DistanceUnit = DistanceUnits.cm;
		}
		#endregion Constructor
	}
}
