using System.Xml.Serialization;
using GaltaLix.Events;
using WelvaRel.ProjectInfo.AxisInfo;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1
{
	/// <summary>
	/// Class Limit object
	/// </summary>
	public class LimitDataV1 : NotifyPropertyChanged
	{
		#region Fields

		/// <summary>
		/// Use Torque Limits
		/// </summary>
		private bool _UseTorqueLimits;

		/// <summary>
		/// Forwad Torque Limit
		/// </summary>
		private double _ForwardTorqueLimit;

		/// <summary>
		/// Reverse Torque Limit
		/// </summary>
		private double _ReverseTorqueLimit;

		/// <summary>
		/// Forward Force Limit
		/// </summary>
		private double _ForwardForceLimit;

		/// <summary>
		/// Reverse Force Limit
		/// </summary>
		private double _ReverseForceLimit;

		/// <summary>
		/// Position Completion Window
		/// </summary>
		private double _PositionCompletionWindow;

		/// <summary>
		/// Enforce Position Error
		/// </summary>
		private bool _CheckForPositionError;

		/// <summary>
		/// Position Error
		/// </summary>
		private double _MaximumPositionError;

	    /// <summary>
        /// Use Drive Over Travel limits
        /// </summary>
        private bool useHardwareOverTravels;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Use Torque Limits
		/// </summary>
		public bool UseTorqueLimits
        {
			get { return _UseTorqueLimits; }
			set { SetProperty<bool>(ref _UseTorqueLimits, value, "UseTorqueLimits"); }
        }
	       
		/// <summary>
		/// Forwad Torque Limit
		/// </summary>
		public double ForwardTorqueLimit
        {
			get { return _ForwardTorqueLimit; }
			set
            {
                // All four torque and force limits clamp into the range 1 to 800 inclusive. For
                // example 900 becomes 800, 0.5 becomes 1, and negative values become 1.
                if (value > 800)
                {
                    SetProperty<double>(ref _ForwardTorqueLimit, 800, "ForwardTorqueLimit");
                }
                else if (value < 1)
                {
                    SetProperty<double>(ref _ForwardTorqueLimit, 1, "ForwardTorqueLimit");
                }
                else
                {
                    SetProperty<double>(ref _ForwardTorqueLimit, value, "ForwardTorqueLimit");
                }
            }
        }

		/// <summary>
		/// Reverse Torque Limit
		/// </summary>
		public double ReverseTorqueLimit
		{
            get { return _ReverseTorqueLimit; }
            set
			{
				if (value > 800)
				{
                    SetProperty<double>(ref _ReverseTorqueLimit, 800, "ReverseTorqueLimit");
				}
				else if (value < 1)
				{
                    SetProperty<double>(ref _ReverseTorqueLimit, 1, "ReverseTorqueLimit");
				}
				else
				{
                    SetProperty<double>(ref _ReverseTorqueLimit, value, "ReverseTorqueLimit");
				}
			}
		}

		/// <summary>
		/// Forward Force Limit
		/// </summary>
		public double ForwardForceLimit
		{
            get { return _ForwardForceLimit; }
            set
			{
				// The force limits share the 1 to 800 range with torque, so the constructor
				// default of 50 is within range.
				if (value > 800)
				{
                    SetProperty<double>(ref _ForwardForceLimit, 800, "ForwardForceLimit");
				}
				else if (value < 1)
				{
                    SetProperty<double>(ref _ForwardForceLimit, 1, "ForwardForceLimit");
				}
				else
				{
                    SetProperty<double>(ref _ForwardForceLimit, value, "ForwardForceLimit");
				}
			}
		}

      /// <summary>
       /// Reverse Force Limit
      /// </summary>
		public double ReverseForceLimit
		{
            get { return _ReverseForceLimit; }
            set
			{
				if (value > 800)
				{
                    SetProperty<double>(ref _ReverseForceLimit, 800, "ReverseForceLimit");
				}
				else if (value < 1)
				{
                    SetProperty<double>(ref _ReverseForceLimit, 1, "ReverseForceLimit");
				}
				else
				{
                    SetProperty<double>(ref _ReverseForceLimit, value, "ReverseForceLimit");
				}
			}
		}

		/// <summary>
		/// Position Completion Window Limit
		/// </summary>
		public double PositionCompletionWindow
		{
			get { return _PositionCompletionWindow; }
			// Unlike the torque and force limits, this value and MaximumPositionError are stored
			// without range checks, so zero or negative values are kept.
			set { SetProperty<double>(ref _PositionCompletionWindow, value, "PositionCompletionWindow"); }
		}

		/// <summary>
		/// Check for Position Error
		/// </summary>
		public bool CheckForPositionError
		{
			get { return _CheckForPositionError; }
			set { SetProperty<bool>(ref _CheckForPositionError, value, "CheckForPositionError"); }
		}

		/// <summary>
		/// Position Error
		/// </summary>
		public double MaximumPositionError
		{
			get { return _MaximumPositionError; }
			set { SetProperty<double>(ref _MaximumPositionError, value, "MaximumPositionError"); }
		}

	    /// <summary>
	    /// Drive's Forward and Reverse Over Travel limits
	    /// </summary>
	    public bool UseHardwareOverTravels
	    {
	        get { return useHardwareOverTravels; }
	        set { SetProperty(ref useHardwareOverTravels, value, "UseHardwareOverTravels"); }
	    }

		#endregion Properties

		/// <summary>
		/// Default Constructor
		/// </summary>
		public LimitDataV1()
		{
		    // The defaults go through the clamping setters, so each must lie inside the ranges
		    // above to be stored unchanged: 350 and 50 are within 1 to 800.
		    UseTorqueLimits = false;
		    ForwardTorqueLimit = 350;
		    ReverseTorqueLimit = 350;
		    ForwardForceLimit = 50;
		    ReverseForceLimit = 50;
		    PositionCompletionWindow = 0.1;
		    CheckForPositionError = false;
		    MaximumPositionError = 0;
		    UseHardwareOverTravels = false;
		}
	}
}
