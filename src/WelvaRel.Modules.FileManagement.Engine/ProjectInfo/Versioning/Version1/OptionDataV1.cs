using System;
using System.Xml.Serialization;
using GaltaLix.Events;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.AxisInfo;
using WelvaRel.ProjectInfo.AxisInfo;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1
{
	/// <summary>
	/// Class Option object
	/// </summary>
	[Serializable]
	[XmlRoot("OptionData")]
	public class OptionDataV1 : NotifyPropertyChanged
	{
		#region Fields

			/// <summary>
			/// Limits Settings
			/// </summary>
			private LimitDataV1 _Limits;

			/// <summary>
			/// Encoder Settings
			/// </summary>
			private EncoderSettingDataV1 _EncoderSettings;

			/// <summary>
			/// Tuning Settings
			/// </summary>
			private ITuningData _TuningSettings;

			/// <summary>
			/// SCurve Settings
			/// </summary>
			private ISCurveData _SCurveSettings;

			/// <summary>
			/// Permissable Regen Wattage
			/// </summary>
			private double _PermissableRegenWattage;

			/// <summary>
			/// Regen Resistance
			/// </summary>
			private double _RegenResistance;

			/// <summary>
			/// Dynamic Brake Circuit Enabled
			/// </summary>
			private bool _DynamicBrakeCircuitEnabled;

			/// <summary>
			/// Power Phase
			/// </summary>
			private InputPowerPhases _PowerPhase;

			/// <summary>
			/// Serial Resolution
			/// </summary>
			private SerialResolutionTypes _SerialResolution;

		#endregion Fields

		#region Properties

			/// <summary>
			/// Limits Settings
			/// </summary>
			[XmlIgnore]
			public LimitDataV1 Limits
			{
				get { return _Limits; }
				private set { SetProperty<LimitDataV1>(ref _Limits, value, "Limits"); }
			}

			/// <summary>
			/// Serializable Limits
			/// </summary>
			[XmlElement("Limits")]
			public LimitDataV1 SerializableLimits
			{
				get { return Limits; }
				set { Limits = value; }
			}

			/// <summary>
			/// Encoder Settings
			/// </summary>
			[XmlIgnore]
			public EncoderSettingDataV1 EncoderSettings
			{
				get { return _EncoderSettings; }
				private set { SetProperty<EncoderSettingDataV1>(ref _EncoderSettings, value, "EncoderSettings"); }
			}

			/// <summary>
			/// Serializable Encoder Settings
			/// </summary>
			[XmlElement("EncoderSettings")]
			public EncoderSettingDataV1 SerializableEncoderSettings
			{
				get { return EncoderSettings; }
				set { EncoderSettings = value; }
			}

			/// <summary>
			/// Tuning Settings
			/// </summary>
			[XmlIgnore]
			public ITuningData TuningSettings
			{
				get { return _TuningSettings; }
				private set { SetProperty<ITuningData>(ref _TuningSettings, value, "TuningSettings"); }
			}

			/// <summary>
			/// Serializable Tuning Settings
			/// </summary>
			[XmlElement("TuningSettings")]
			public TuningData SerializableTuningSettings
			{
				get { return TuningSettings as TuningData; }
				set { TuningSettings = value; }
			}

			/// <summary>
			/// SCurve Settings
			/// </summary>
			[XmlIgnore]
			public ISCurveData SCurveSettings
			{
				get { return _SCurveSettings; }
				private set { SetProperty<ISCurveData>(ref _SCurveSettings, value, "SCurveSettings"); }
			}

			/// <summary>
			/// Serializable SCurve Data
			/// </summary>
			[XmlElement("SCurveSettings")]
			public SCurveData SerializableSCurveSettings
			{
				get { return SCurveSettings as SCurveData; }
				set { SCurveSettings = value; }
			}

			/// <summary>
			/// Permissable Regen Wattage
			/// Always round to nearest 10 
			/// WR2000 uses 15-20 ohm resistors
			/// </summary>
			public double PermissableRegenWattage
			{
				get { return _PermissableRegenWattage; }
				set
				{
					// Rounds to the nearest multiple of 10, with a remainder of exactly 5 rounding
					// up. For example 144 becomes 140, 145 becomes 150, and 0 stays 0.
					var remainder = value % 10.0;
					// For negative input, C# % returns a remainder of zero or less, which always
					// takes this branch. Subtracting a negative remainder moves the value up
					// toward zero, so -14 becomes -10 and -16 also becomes -10.
					if (remainder < 5.0)
					{
						SetProperty<double>(ref _PermissableRegenWattage, value - remainder, "PermissableRegenWattage");
					}
					else
					{
						SetProperty<double>(ref _PermissableRegenWattage, value + 10.0 - remainder, "PermissableRegenWattage");
					}
				}
			}

			/// <summary>
			/// Regen Resistance
			/// </summary>
			public double RegenResistance
			{
				get { return _RegenResistance; }
				set
				{
					// Uses the same nearest-10 rounding as PermissableRegenWattage. For example 17
					// becomes 20.
					var remainder = value % 10.0;
					if (remainder < 5.0)
					{
						SetProperty<double>(ref _RegenResistance, value - remainder, "RegenResistance");
					}
					else
					{
						SetProperty<double>(ref _RegenResistance, value + 10.0 - remainder, "RegenResistance");
					}
				}
			}

			/// <summary>
			/// Dynamic Brake Circuit Enabled
			/// </summary>
			public bool DynamicBrakeCircuitEnabled
			{
				get { return _DynamicBrakeCircuitEnabled; }
				set { SetProperty<bool>(ref _DynamicBrakeCircuitEnabled, value, "DynamicBrakeCircuitEnabled"); }
			}

			/// <summary>
			/// Power Phase
			/// </summary>
			public InputPowerPhases PowerPhase
			{
				get { return _PowerPhase; }
				set { SetProperty<InputPowerPhases> (ref _PowerPhase, value, "PowerPhase"); }
			}

			/// <summary>
			/// Serial Resolution
			/// </summary>
			public SerialResolutionTypes SerialResolution
			{
				get { return _SerialResolution; }
				set { SetProperty<SerialResolutionTypes> (ref _SerialResolution, value, "SerialResolution"); }
			}
		#endregion Properties

		#region Constructor

		/// <summary>
		/// Default Constructor
		/// </summary>
		public OptionDataV1()
		{
		    // RegenResistance is not set here, so it keeps the default of 0 until a file value is
		    // loaded.
		    Limits = new LimitDataV1();
		    EncoderSettings = new EncoderSettingDataV1();
		    TuningSettings = new TuningData();
		    SCurveSettings = new SCurveData();
		    // Zero passes through the rounding unchanged.
		    PermissableRegenWattage = 0;
		    DynamicBrakeCircuitEnabled = true;
			PowerPhase = InputPowerPhases.SinglePhaseAC;
			SerialResolution = SerialResolutionTypes.Sixteen;
		}
		#endregion Constructor
	}
}
