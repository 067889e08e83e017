using System;
using System.Xml.Serialization;
using GaltaLix.Events;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1
{
	/// <summary>
	/// Load data
	/// </summary>
	[Serializable]
	[XmlRoot("LoadData")]
	public class LoadDataV1 : NotifyPropertyChanged
	{
		#region Fields

			/// <summary>
			/// Feed Constant for Rotational
			/// </summary>
			private double _FeedConstant;

			/// <summary>
			/// Machine Cycle for Rotational
			/// </summary>
			private double _MachineCycle;

		#endregion Fields

		#region Properties
			
			/// <summary>
			/// Feed Constant Setting
			/// </summary>
			public double FeedConstant
			{
				get { return _FeedConstant; }
				set
				{
					// Zero and negative values are silently ignored, leaving the previous value in
					// place without any notification. For example, setting -2 after 3 keeps 3.
					if (value > 0)
					{
						SetProperty<double>(ref _FeedConstant, value, "FeedConstant");
					}
				}
			}

			/// <summary>
			/// Machine Cycle Setting
			/// </summary>
			public double MachineCycle
			{
				get { return _MachineCycle; }
				set
				{
					if (value > 0)
					{
						SetProperty<double>(ref _MachineCycle, value, "MachineCycle");
					}
				}
			}

		#endregion Properties

		#region Constructor

		/// <summary>
		/// Default Constructor
		/// </summary>
		public LoadDataV1()
			: this(1, 1)
		{ }

		/// <summary>
		/// Defaut Constructor with parameters
		/// </summary>
		public LoadDataV1(int feedConstant, int machineCycle)
		{
			// Goes through the positive-only setters. A non-positive argument leaves the field at
			// 0, because no earlier value exists.
			FeedConstant = feedConstant;
			MachineCycle = machineCycle;
		}
		#endregion Constructor
	}
}
