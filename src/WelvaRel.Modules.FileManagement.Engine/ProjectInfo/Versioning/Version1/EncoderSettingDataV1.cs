using System;
using System.Xml.Serialization;
using GaltaLix.Events;
using WelvaRel.ProjectInfo.AxisInfo;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1
{
	/// <summary>
	/// XmlSerializer needs the public parameterless constructor below; all defaults are applied
	/// there before the file values overwrite them.
	/// </summary>
	[Serializable]
	[XmlRoot("EncoderSettingData")]
	public class EncoderSettingDataV1 : NotifyPropertyChanged
	{
		#region Fields
			/// <summary>
			/// Use abosolute encoder data.
			/// </summary>
			private bool _UseAbsoluteEncoderData;

			/// <summary>
			/// Use absolute encoder data as a single turn 
			/// encoder data.
			/// </summary>
			private bool _UseAbsoluteAsSingleTurn;
 
			/// <summary>
			/// Cnv last brake delay setting
			/// </summary>
			private int _BrakeDelaySetting;

			/// <summary>
			/// Cnv Last Multiturn Limit Setting
			/// </summary>
			private int _MultiTurnLimitSetting;

			/// <summary>
			/// Motor Direction
			/// </summary>
			private MotorDirections _MotorDirection;

			/// <summary>
			/// Does the motor have a brake
			/// </summary>
			private bool _MotorBrakeEnabled;
		#endregion Fields

		#region Properties

			/// <summary>
			/// Use absolute encoder data.
			/// </summary>
			public bool UseAbsoluteEncoderData
			{
				get { return _UseAbsoluteEncoderData; }
				set { SetProperty<bool>(ref _UseAbsoluteEncoderData, value, "UseAbsoluteEncoderData"); }
			}
	       
			/// <summary>
			/// Use absolute encoder data as a single turn 
			/// encoder data.
			/// </summary>
			public bool UseAbsoluteAsSingleTurn
			{
				get { return _UseAbsoluteAsSingleTurn; }
				set { SetProperty<bool>(ref _UseAbsoluteAsSingleTurn, value, "UseAbsoluteAsSingleTurn"); }
			}

			/// <summary>
			/// Brake Delay Setting
			/// </summary>
			public int BrakeDelaySetting
			{
				get { return _BrakeDelaySetting; }
				set
				{
					// The raw value is stored and announced first and only then capped, so a value
					// above 500 raises two notifications, for example 800 is stored, then 500.
					// There is no lower bound, so negative values are kept.
					SetProperty<int>(ref _BrakeDelaySetting, value, "BrakeDelaySetting");
					if (_BrakeDelaySetting > 500)
					{
						SetProperty<int>(ref _BrakeDelaySetting, 500, "BrakeDelaySetting");
					}
				}
			}

			/// <summary>
			/// Multiturn Limit Setting
			/// </summary>
			public int MultiTurnLimitSetting
			{
				get { return _MultiTurnLimitSetting; }
				set { SetProperty<int>(ref _MultiTurnLimitSetting, value, "MultiTurnLimitSetting"); }
			}

			/// <summary>
			/// Motor Direction
			/// </summary>
			public MotorDirections MotorDirection
			{
				get { return _MotorDirection; }
				set { SetProperty<MotorDirections>(ref _MotorDirection, value, "MotorDirection"); }
			}
			
			/// <summary>
			/// Motor Brake Enabled
			/// </summary>
			public bool MotorBrakeEnabled
			{
				get { return _MotorBrakeEnabled; }
				set { SetProperty<bool>(ref _MotorBrakeEnabled, value, "MotorBrakeEnabled"); }
			}

		#endregion Properties

		#region Constructor

		/// <summary>
       /// Default Constructor
		/// </summary>
		public EncoderSettingDataV1()
		{
		    UseAbsoluteEncoderData = false;
		    UseAbsoluteAsSingleTurn = false;
		    // 65535 is the default multiturn limit; this setter has no range check, so the file
		    // value is taken as it is.
		    MultiTurnLimitSetting = 65535;
		    MotorDirection = MotorDirections.Normal;
		    MotorBrakeEnabled = true;
            // Set last, but the setter does not read the other fields, so the order does not
            // matter for the cap.
            BrakeDelaySetting = 50;

		}

		#endregion Constructor
	}
}
