/*
 * Forms the root of a saved project: file path, format version, last IP address, and sub-objects
 * for properties, axis, sequence, drive, test settings and flag references. Every sub-object
 * follows one pattern: an interface-typed property hidden with XmlIgnore and a concrete-typed twin
 * that XmlSerializer reads and writes. The parameterless constructor creates all sub-objects and
 * sets FileVersion to 2, and loading then overwrites whatever the XML contains. The second
 * constructor lifts a version 1 project into this shape, converting only the axis data.
 */
using System.Linq;
using System.Xml.Serialization;
using GaltaLix.Logging;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.StepInfo;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.StepInfo;
using GaltaLix.Events;
using GaltaLix.Threading;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo
{
    using System;

    [Serializable]
    public class ProjectData : NotifyPropertyChanged, IProjectData
    {
        /// <summary>
        /// Current file format number; both constructors stamp it into FileVersion.
        /// </summary>
        public const int VERSION = 2;

        #region Properties

        private string _ProjectFile;
        public string ProjectName
        {
            // Returns the text after the last backslash of ProjectFile; for example
            // C:\Jobs\Press.prj gives Press.prj. A path with no backslash, including an empty one,
            // comes back unchanged.
            get { 
                string[] s = ProjectFile.Split('\\');
                return s[s.Length - 1];
            }
        }

        public string ProjectFile
        {
            get { return _ProjectFile; }
            // Sets the field directly and calls FirePropertyChanged only for ProjectName, because
            // that value is derived from this path; ProjectFile itself is not announced.
            set
            { _ProjectFile = value;
                FirePropertyChanged("ProjectName"); }
        }

        /// <summary>
        /// Serialized as written: the constructor sets 2, but a file that stores another number
        /// leaves that number here after loading.
        /// </summary>
        public int FileVersion { get; set; }

        /// <summary>
        /// The parameterless constructor leaves this null; only the upgrade constructor assigns it.
        /// </summary>
        private string _LastConnectedIpAddress;
        public string LastConnectedIpAddress
        {
            get { return _LastConnectedIpAddress; }
            set
            {
                SetProperty(ref _LastConnectedIpAddress, value);
            }
        }
        
        private IProjectProperties _Properties;
        [XmlIgnore]
        public IProjectProperties Properties
        {
            get { return _Properties; }
            private set
            {
                SetProperty(ref _Properties, value);
            }
        }

        [XmlElement("Properties")]
        public ProjectProperties SerializableProperties
        {
            get { return Properties as ProjectProperties; }
            set { Properties = value; }
        }

        private IAxisData _AxisData;
        [XmlIgnore]
        public IAxisData AxisData
        {
            get { return _AxisData; }
            private set
            {
                SetProperty(ref _AxisData, value);
            }
        }

        [XmlElement("AxisData")]
        public AxisData SerializableAxisData
        {
            get { return AxisData as AxisData; }
            set { AxisData = value; }
        }

        private ISequenceData _SequenceData;
        [XmlIgnore]
        public ISequenceData SequenceData
        {
            get { return _SequenceData; }
            private set
            {
                SetProperty(ref _SequenceData, value);
            }
        }

        [XmlElement("SequenceData")]
        public SequenceData SerializableSequenceData
        {
            get { return SequenceData as SequenceData; }
            set { SequenceData = value; }
        }

        private IDriveInfo _Drive;
        [XmlIgnore]
        public IDriveInfo Drive
        {
            get { return _Drive; }
            set
            {
                SetProperty(ref _Drive, value);
            }
        }

        [XmlElement("Drive")]
        public DriveInfo SerializableDrive
        {
            get { return Drive as DriveInfo; }
            set { Drive = value; }
        }

        private ITestSettings _TestSettings;
        [XmlIgnore]
        public ITestSettings TestSettings
        {
            get { return _TestSettings; }
            set
            {
                SetProperty(ref _TestSettings, value);
            }
        }

        [XmlElement("TestSettings")]
        public TestSettings SerializableTestSettings
        {
            get { return TestSettings as TestSettings; }
            set { TestSettings = value; }
        }

        private ThreadSafeObservableCollection<IProjectFlag> _FlagReference;

        [XmlIgnore]
        public ThreadSafeObservableCollection<IProjectFlag> FlagReference
        {
            get { return _FlagReference; }
            set { SetProperty(ref _FlagReference, value); }
        }

        [XmlArray("FlagReference")]
        [XmlArrayItem("Flag")]
        public ProjectFlag[] SerializableFlagReference
        {
            // A flag that is not a ProjectFlag becomes null in the saved array.
            get { return FlagReference.Select(flag => flag as ProjectFlag).ToArray(); }
            set
            {
                // Appends loaded flags that are not already in the collection; existing entries
                // stay.
                foreach (var xmlFlag in value.Where(flag => !FlagReference.Contains(flag)))
                {
                    FlagReference.ThreadSafeAdd(xmlFlag);
                }
            }
        }
        #endregion Properties

        public ProjectData()
        {
            Properties = new ProjectProperties();
            AxisData = new AxisData();
            SequenceData = new SequenceData();
            Drive = new DriveInfo();
            ProjectFile = string.Empty;
            TestSettings = new TestSettings();
            FlagReference = new ThreadSafeObservableCollection<IProjectFlag>();
            FileVersion = VERSION;
            EventLog.LogTrace("New ProjectData created");
        }

        public ProjectData(ProjectDataV1 oldProjectData)
        {
            // Apart from AxisData, each part of the old project is assigned as is, without
            // conversion.
            Properties = oldProjectData.Properties;
            AxisData = new AxisData(oldProjectData.AxisData);
            SequenceData = oldProjectData.SequenceData;
            Drive = oldProjectData.Drive;
            ProjectFile = oldProjectData.ProjectFile;
            LastConnectedIpAddress = oldProjectData.LastConnectedIpAddress;
            TestSettings = oldProjectData.TestSettings;
            FlagReference = oldProjectData.FlagReference;
            // The upgraded project is stamped 2, whatever its source.
            FileVersion = VERSION;
        }
    }
}
