/*
 * Describes the target drive: model number, voltage type, a linear flag, a minimum firmware
 * version and a thread-safe collection of drive parameters. The scalar values are serialized
 * directly. The collection is hidden from XmlSerializer and exposed through an array property
 * instead: saving converts the collection to an array, and loading adds the array's entries into
 * the collection the constructor created.
 */
using System.Linq;
using System.Xml.Serialization;
using GaltaLix.Events;
using GaltaLix.Threading;
using WelvaRel.ProjectInfo;

namespace WelvaRel.Modules.FileManagement.Engine.ProjectInfo
{
    using System;

    [Serializable]
    public class DriveInfo : NotifyPropertyChanged, IDriveInfo
    {
        #region Properties

        private string _ModelNumber;
        public string ModelNumber
        {
            get { return _ModelNumber; }
            set
            {
                SetProperty(ref _ModelNumber, value);
            }
        }

        private VoltageTypes _VoltageType;

        public VoltageTypes VoltageType
        {
            get { return _VoltageType; }
            set
            {
                SetProperty(ref _VoltageType, value);
            }
        }

        private bool _IsLinear;
        public bool IsLinear
        {
            get { return _IsLinear; }
            set
            {
                SetProperty(ref _IsLinear, value);
            }
        }

        private UInt32 _MinFirmwareVersion;
        public UInt32 MinFirmwareVersion
        {
            get { return _MinFirmwareVersion; }
            set
            {
                SetProperty(ref _MinFirmwareVersion, value);
            }
        }

        private ThreadSafeObservableCollection<IDriveParameter> _DriveParameters;
        [XmlIgnore]
        public ThreadSafeObservableCollection<IDriveParameter> DriveParameters
        {
            get { return _DriveParameters; }
            private set { SetProperty(ref _DriveParameters, value); }
        }

        [XmlArray("DriveParameters")]
        [XmlArrayItem("param")]
        public DriveParameter[] SerializableDriveParameters
        {
            // Each entry is cast with as, so an IDriveParameter that is not a DriveParameter
            // becomes a null slot in the saved array.
            get { return DriveParameters.Select(param => param as DriveParameter).ToArray(); }
            set
            {
                // Entries are only appended, never removed, and ones the collection already
                // reports as contained are skipped, so assigning the same array twice adds nothing
                // new; a null array makes Where throw.
                foreach (var parameter in value.Where(param => !DriveParameters.Contains(param)))
                {
                    DriveParameters.ThreadSafeAdd(parameter);
                }
            }
        }
        #endregion Properties

        public DriveInfo()
        {
            ModelNumber = string.Empty;
            IsLinear = false;
            MinFirmwareVersion = 0;
            DriveParameters = new ThreadSafeObservableCollection<IDriveParameter>();
        }
    }
}
