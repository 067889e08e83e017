using System;
using System.Linq;
using GaltaLix.Events;
using GaltaLix.Logging;
using GaltaLix.Threading;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.StepInfo;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.StepInfo;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1
{
	/// <summary>
	/// Class ProjectData object
	/// </summary>
	[Serializable]
	[System.Xml.Serialization.XmlRoot("ProjectData")]
    // ReSharper disable once InconsistentNaming
    public class ProjectDataV1 : NotifyPropertyChanged
	{
		#region Fields

		/// <summary>
		/// Project File
		/// </summary>
		private string _ProjectFile;

		/// <summary>
		/// Last Connected IP Address
		/// </summary>
		private string _LastConnectedIpAddress;

		/// <summary>
		/// ProjectProperties
		/// </summary>
		private IProjectProperties _Properties;

		/// <summary>
		/// Axis Data
		/// </summary>
		private AxisDataV1 _AxisData;

		/// <summary>
		/// Sequence Data
		/// </summary>
        private ISequenceData _SequenceData;

		/// <summary>
		/// Drive Data
		/// </summary>
		private IDriveInfo _Drive;

		/// <summary>
		/// Test Settings
		/// </summary>
		private ITestSettings _TestSettings;

        /// <summary>
        /// Flag Reference
        /// </summary>
        private ThreadSafeObservableCollection<IProjectFlag> _FlagReference;
		#endregion Fields

		#region Properties
			
		/// <summary>
		/// Project Name
		/// </summary>
		public string ProjectName
		{
		    get 
			{
			    // Takes the text after the last backslash. With no backslash the whole string is
			    // returned, and an empty ProjectFile gives an empty name. A null ProjectFile
			    // throws here.
			    var temp = ProjectFile.Split('\\');
			    return temp[temp.Length - 1];
			}
		}

		/// <summary>
		/// Lqast Project File
		/// </summary>
		public string ProjectFile
		{
			get { return _ProjectFile; }
			set
			{
				// The field is written directly without an equality check, and only ProjectName is
				// announced. No notification is raised for ProjectFile itself.
				_ProjectFile = value;
				FirePropertyChanged("ProjectName");
			}
		}

		/// <summary>
		/// Last Connected IP Address
		/// </summary>
		public string LastConnectedIpAddress
		{
			get { return _LastConnectedIpAddress; }
			set { SetProperty<string>(ref _LastConnectedIpAddress, value, "LastConnectedIpAddress"); }
		}
	       
			
		/// <summary>
		/// Project Properties
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public IProjectProperties Properties
		{
			get { return _Properties; }
			private set { SetProperty<IProjectProperties>(ref _Properties, value, "Properties"); }
		}

		/// <summary>
		/// SerializableProperties
		/// </summary>
		[System.Xml.Serialization.XmlElement("Properties")]
		public ProjectProperties SerializableProperties
		{
            get { 
                return Properties as ProjectProperties; 
            }
		    set { 
                Properties = value; 
            }
		}

		/// <summary>
		/// Axis Data
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public AxisDataV1 AxisData
		{
			get { return _AxisData; }
			private set { SetProperty<AxisDataV1>(ref _AxisData, value, "AxisData"); }
		}

		/// <summary>
		/// SerializableAxisData
		/// </summary>
		[System.Xml.Serialization.XmlElement("AxisData")]
		public AxisDataV1 SerializableAxisData
		{
			get { return AxisData; }
			set { AxisData = value; }
		}

		/// <summary>
		/// Sequence Data
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
        public ISequenceData SequenceData
		{
			get { return _SequenceData; }
			private set { SetProperty<ISequenceData>(ref _SequenceData, value, "SequenceData"); }
		}

		/// <summary>
        /// SerializableSequenceSettings
		/// </summary>
		[System.Xml.Serialization.XmlElement("SequenceData")]
        public SequenceData SerializableSequenceData
		{
		    get 
			{ 
				// Returns null for any ISequenceData that is not a SequenceData, so it is not
				// written to the XML.
				return SequenceData as SequenceData; 
			}
			set 
			{ 
				SequenceData = value; 
			}
		}

		/// <summary>
		/// Drive Info
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public IDriveInfo Drive
		{
			get { return _Drive; }
			// Drive and TestSettings have public setters, unlike the other child objects, so code
			// outside this class can also replace them.
			set { SetProperty<IDriveInfo>(ref _Drive, value, "Drive"); }
		}

		/// <summary>
		/// Serializable Drive Info
		/// </summary>
		[System.Xml.Serialization.XmlElement("Drive")]
		public DriveInfo SerializableDrive
		{
			get { return Drive as DriveInfo; }
			set { Drive = value; }
		}

		/// <summary>
		/// Test Settings
		/// </summary>
		[System.Xml.Serialization.XmlIgnore]
		public ITestSettings TestSettings
		{
			get { return _TestSettings; }
			set { SetProperty<ITestSettings>(ref _TestSettings, value, "TestSettings"); }
		}

	    /// <summary>
	    /// Serializable Test Settings
	    /// </summary>
	    [System.Xml.Serialization.XmlElement("TestSettings")]
	    public TestSettings SerializableTestSettings
	    {
	        get { return TestSettings as TestSettings; }
	        set { TestSettings = value; }
	    }

        /// <summary>
        /// Flag Reference
        /// </summary>
		[System.Xml.Serialization.XmlIgnore]
        public ThreadSafeObservableCollection<IProjectFlag> FlagReference
        {
		  get { return _FlagReference; }
		  set { SetProperty(ref _FlagReference, value, "FlagReference"); }
        }

	    /// <summary>
	    /// Serializable Flag Reference
	    /// </summary>
        [System.Xml.Serialization.XmlArray("FlagReference")]
        [System.Xml.Serialization.XmlArrayItem("Flag")]
        public ProjectFlag[] SerializableFlagReference
	    {
            // Any flag that is not a ProjectFlag becomes a null entry in the array rather than
            // being dropped. A null FlagReference throws here.
            get { return FlagReference.Select(flag => flag as ProjectFlag).ToArray();  }
	        // Adds only flags not already in the collection and keeps the existing ones. The
	        // Contains check uses the flag type's equality, so duplicates within the file that
	        // count as equal are added only once; the existing instance is kept, not replaced.
	        set
	        {
				//Load in the reference values
				foreach (var flag in value.Where(flag => !FlagReference.Contains(flag)))
				{
					// Adds go through ThreadSafeAdd rather than Add, so loading uses the
					// collection's own add path.
					FlagReference.ThreadSafeAdd(flag);
				}
	        }
        }
		#endregion Properties

		#region Constructor

		/// <summary>
	    /// Default
	    /// </summary>
        public ProjectDataV1()
		{
            // FlagReference must exist before deserialization, because the
            // SerializableFlagReference setter adds into it rather than replacing it.
            this.Properties = new ProjectProperties();
			this.AxisData = new AxisDataV1();
			this.SequenceData = new SequenceData();
			this.Drive = new DriveInfo();
			// ProjectFile starts as an empty string, so ProjectName returns an empty string
			// instead of throwing.
			this.ProjectFile = String.Empty;
			this.TestSettings = new TestSettings();
		    this.FlagReference = new ThreadSafeObservableCollection<IProjectFlag>();
            // Traces every construction, including each instance XmlSerializer creates while
            // loading.
            EventLog.LogTrace("New ProjectData created");
		}
		#endregion Constructor
	}
}
