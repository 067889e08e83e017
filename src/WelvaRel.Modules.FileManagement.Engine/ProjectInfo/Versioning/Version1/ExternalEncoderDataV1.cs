using System;
using System.Xml.Serialization;
using GaltaLix.Events;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.AxisInfo;
using WelvaRel.ProjectInfo.AxisInfo;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1
{
	/// <summary>
	/// Exterrnal Encoder Data class
	/// </summary>
	[Serializable]
	[XmlRoot("ExternalEncoderData")]
	public class ExternalEncoderDataV1 : NotifyPropertyChanged
	{
		#region Fields

			/// <summary>
			/// Enable External Encoder
			/// </summary>
			private bool _EnableExternalEncoder;

			/// <summary>
			/// Counts Per Revolution
			/// </summary>
			private int _CountsPerRevolution;

			/// <summary>
			/// Encoder Direction
			/// </summary>
			private MotorDirections _EncoderDirection;

			/// <summary>
			/// Encoder Pulse Mode
			/// </summary>
			private EncoderPulseTrainTypes _PulseTrainType;

			/// <summary>
			/// Exterrnal Encoder Load
			/// </summary>
			private LoadTypes _LoadType;

			/// <summary>
			/// Encoder Unit
			/// </summary>
			private DistanceUnits _Unit;

            /// <summary>
			/// Transmission
			/// </summary>
			private ITransmissionData _Transmission;

			/// <summary>
			/// Load
			/// </summary>
			private LoadDataV1 _Load;

		#endregion Fields

		#region Properties

			/// <summary>
			/// Enable External Encoder
			/// </summary>
			public bool EnableExternalEncoder
			{
				get { return _EnableExternalEncoder; }
				set { SetProperty<bool>(ref _EnableExternalEncoder, value, "EnableExternalEncoder"); }
			}

			/// <summary>
			/// Counts Per Revolution
			/// </summary>
			public int CountsPerRevolution
			{
				get { return _CountsPerRevolution; }
				set 
				{
					// Zero or negative counts are replaced by 1 rather than rejected, so the value
					// is always at least 1. For example -5 or 0 becomes 1.
					if (value > 0)
					{
						SetProperty<int>(ref _CountsPerRevolution, value, "CountsPerRevolution");
					}
					else
					{
						SetProperty<int>(ref _CountsPerRevolution, 1, "CountsPerRevolution");
					}
				}
			}

			/// <summary>
			/// Encoder Direction
			/// </summary>
			public MotorDirections EncoderDirection
			{
				get { return _EncoderDirection; }
				set { SetProperty<MotorDirections>(ref _EncoderDirection, value, "EncoderDirection"); }
			}
			
			/// <summary>
			/// Encoder Pulse Mode
			/// </summary>
			public EncoderPulseTrainTypes PulseTrainType
			{
				get { return _PulseTrainType; }
				set { SetProperty<EncoderPulseTrainTypes>(ref _PulseTrainType, value, "PulseTrainType"); }
			}

			/// <summary>
			/// Encoder Load
			/// </summary>
			public LoadTypes LoadType
			{
				get { return _LoadType; }
				set { SetProperty<LoadTypes>(ref _LoadType, value, "LoadType"); }
			}

			/// <summary>
			/// Encoder Unit
			/// </summary>
			public DistanceUnits Unit
			{
				get { return _Unit; }
				set { SetProperty<DistanceUnits>(ref _Unit, value, "Unit"); }
			}

			/// <summary>
			/// Transmission
			/// </summary>
			[XmlIgnore]
			public ITransmissionData Transmission
			{
				get { return _Transmission; }
				private set { SetProperty<ITransmissionData>(ref _Transmission, value, "Transmission"); }
			}

			/// <summary>
			/// SerializableTransmissionSettings
			/// </summary>
			[XmlElement("Transmission")]
			public TransmissionData SerializableTransmission
			{
				// Returns null when Transmission is not a TransmissionData, and the element is
				// then omitted from the XML.
				get { return Transmission as TransmissionData; }
				set { Transmission = value; }
			}

			/// <summary>
			/// Load
			/// </summary>
			[XmlIgnore]
			public LoadDataV1 Load
			{
				get { return _Load; }
				private set { SetProperty<LoadDataV1>(ref _Load, value, "Load"); }
			}

			/// <summary>
			/// Serializable Load
			/// </summary>
			[XmlElement("Load")]
			public LoadDataV1 SerializableLoad
			{
				get { return Load; }
				// The LoadDataV1 assigned here was built by its own parameterless constructor, so
				// missing FeedConstant or MachineCycle fields keep the value 1.
				set { Load = value; }
			}

		#endregion Properties

		#region Constructor

			/// <summary>
			/// Default Constructor
			/// </summary>
			public ExternalEncoderDataV1()
			{
				// Children are created before the scalar defaults are set, so Transmission and
				// Load are never null after construction.
				Transmission = new TransmissionData();
				Load = new LoadDataV1(1, 1);

				EncoderDirection = MotorDirections.Normal;
			    PulseTrainType = EncoderPulseTrainTypes.Quadrature4;
				LoadType = LoadTypes.Transmission;
				Unit = DistanceUnits.cm;
				EnableExternalEncoder = true;
				// Passes through the positive branch of the setter; this default is never forced
				// to 1.
				CountsPerRevolution = 1000; 
			}

		#endregion Constructor
	}
}
