using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using GaltaLix.Events;
using GaltaLix.Logging;
using GaltaLix.Threading;
using WelvaRel.Info.IndexerCommunication;
using WelvaRel.IndexerCommunication;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;
using StepInfo = WelvaRel.ProjectInfo.StepInfo;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Collections.ObjectModel;

namespace WelvaRel.Modules.IndexerCommunication.Engine
{
    /// <summary>
    /// Connects to one indexer through IDriver. ReadLoop refreshes tags, flags, alarms and status
    /// properties, and HeartbeatLoop echoes the heartbeat and disconnects when the driver reports
    /// the link lost. Sends pause only the read loop, while reads, restores and updates stop both
    /// threads.
    /// </summary>
    public class Engine : NotifyPropertyChanged, IEngine, IEngineInfo, IEngineProperties, ICommonEngine
    {
        #region Constants
        /// <summary>
        /// This is the hard coded motor encoder resolution. It represents the bits on the motor or external section that the indexer uses internally.
        /// </summary>
        /// <remarks>This is set when connection to an indexer, and updated after reading the axis.xml.</remarks>
        private const long DEFAULT_MOTOR_ENCODER_RESOLUTION = 1048576;
        /// <summary>
        /// The default "clean" for Sigma 5.
        /// ONLY to be used with Sigma 5 units!
        /// </summary>
        private const string SIGMA_5_ROTARY_DEFAULT_ARCHIVE_NAME = "SgmLgc5R_EIP_DefaultNew.zip";
        private const string SIGMA_5_LINEAR_DEFAULT_ARCHIVE_NAME = "SgmLgc5L_EIP_DefaultNew.zip";
        /// <summary>
        /// The default "clean" for Sigma 7.
        /// ONLY to be used with Sigma 7 units!
        /// </summary>
        private const string SIGMA_7_ROTARY_MB_DEFAULT_ARCHIVE_NAME = "SgmLgc7R_MB_DefaultNew.zip";
        private const string SIGMA_7_LINEAR_MB_DEFAULT_ARCHIVE_NAME = "SgmLgc7L_MB_DefaultNew.zip";
        private const string SIGMA_7_ROTARY_EIP_DEFAULT_ARCHIVE_NAME = "SgmLgc7R_EIP_DefaultNew.zip";
        private const string SIGMA_7_LINEAR_EIP_DEFAULT_ARCHIVE_NAME = "SgmLgc7L_EIP_DefaultNew.zip";
        /// <summary>
        /// This constant is both the sequence table handshake limit and the fixed wait in Reboot,
        /// so changing it changes both.
        /// </summary>
        private const int SEQUENCE_TABLE_TIMEOUT_MS = 30000;
        #endregion Constants

        #region Fields

        /// <summary>
        /// This is the communication driver object.
        /// </summary>
        protected IDriver IndexerCommunicationDriver;

        /// <summary>
        /// This is the object for "send file" functionality.
        /// </summary>
        protected SendFileFunctionality sendFileFunctionality;
      
        /// <summary>
        /// This is the object for "receive file" functionality.
        /// </summary>
        protected ReadFileFunctionality readFileFunctionality;

        /// <summary>
        /// This is a stopwatch for the read thread.
        /// </summary>
        private Stopwatch readThreadStopwatch;

        /// <summary>
        /// This is the thread to read the indexer.
        /// </summary>
        protected Thread ReadThread;

        /// <summary>
        /// This is the thread to handle the heartbeat.
        /// </summary>
        protected Thread HeartbeatThread;

        /// <summary>
        /// This is the connection status with the indexer.
        /// </summary>
        private ConnectionStatuses _ConnectionStatus;

        /// <summary>
        /// This is the hardware configuration with the indexer.
        /// </summary>
        private HardwareConfiguration _HardwareConfiguration;

        /// <summary>
        /// This is the servo status with the indexer.
        /// </summary>
        private ServoStatuses _ServoStatus;

        /// <summary>
        /// This is the sequence step state.
        /// </summary>
        private SequenceStepStates _SequenceStepState;

        /// <summary>
        /// This is the IP address of the currently connected indexer.
        /// </summary>
        private string _ConnectedIpAddress;

        /// <summary>
        /// This is the ping test status.
        /// </summary>
        private PingTestStatuses _PingStatus;

        /// <summary>
        /// This is the collection of tags on the indexer.
        /// </summary>
        private ICollection<ITag> _IndexerTagCollection;

        /// <summary>
        /// This is the collection of flags on the indexer.
        /// </summary>
        private ICollection<IFlag> _IndexerFlagCollection;

        /// <summary>
        /// This is the Axis data from the data tags.
        /// </summary>
        private IAxisStatusData _ServoAxisData;

        /// <summary>
        /// This is the External Encoder Axis data from the data tags.
        /// </summary>
        private IAxisStatusData _ExternalEncoderAxisData;

        /// <summary>
        /// This is the observable collection of active alarms.
        /// </summary>
        private ThreadSafeObservableCollection<IIndexerAlarm> _TsActiveAlarms;

        /// <summary>
        /// This is the observable collection of alarm history.
        /// </summary>
        private ThreadSafeObservableCollection<IIndexerAlarm> _TsAlarmHistory;

        /// <summary>
        /// This is the observable collection of alarm reference topics.
        /// </summary>
        private ThreadSafeObservableCollection<IIndexerAlarmReference> _TsAlarmReference;

        /// <summary>
        /// This is the current indexer configuration.
        /// </summary>
        private string _CurrentIndexerConfiguration;

        /// <summary>
        /// This is the current communication type.
        /// </summary>
        private string _CurrentCommType;

        /// <summary>
        /// This is the firmware version read from the indexer.
        /// </summary>
        private string _ControllerFirmwareVersion;

        /// <summary>
        /// This is the hardware version read from the indexer.
        /// </summary>
        private string _HardwareVersion;

        /// <summary>
        /// This is the mac address read from the indexer.
        /// </summary>
        private string _MacAddress;

        /// <summary>
        /// This is the port A IP address read from the indexer.
        /// </summary>
        private string _PortAIpAddress;

        /// <summary>
        /// This is the port A subnet mask read from the indexer.
        /// </summary>
        private string _PortASubnetMask;

        /// <summary>
        /// This is the port B IP address read from the indexer.
        /// </summary>
        private string _PortBIpAddress;

        /// <summary>
        /// This is the port B subnet mask read from the indexer.
        /// </summary>
        private string _PortBSubnetMask;

        /// <summary>
        /// This is the default Gateway returned from the indexer.
        /// </summary>
        private string _DefaultGateway;

        /// <summary>
        /// This is the motor encoder resolution.
        /// </summary>
        private long _MotorEncoderResolution;

        /// <summary>
        /// This is the alarm active status.
        /// </summary>
        private bool _IsAlarmActive;

        /// <summary>
        /// This is the is servo ready status.
        /// </summary>
        private bool _IsServoReady;

        /// <summary>
        /// This is is sequence running status.
        /// </summary>
        private bool _IsSequenceRunning;

        /// <summary>
        /// This is is sequence paused status.
        /// </summary>
        private bool _IsSequencePaused;

        /// <summary>
        /// This is is sequence canceled status.
        /// </summary>
        private bool _IsSequenceCanceled;

        /// <summary>
        /// This is the main power on status.
        /// </summary>
        private bool _IsMainPowerOn;

        /// <summary>
        /// This is the negative overtravel status.
        /// </summary>
        private bool _IsNegOvertravel;

        /// <summary>
        /// This is the positive overtravel status.
        /// </summary>
        private bool _IsPosOvertravel;

        /// <summary>
        /// This is the hardware base block on status.
        /// </summary>
        private bool _IsHardwareBaseBlockOn;

        /// <summary>
        /// This is the is homed status.
        /// </summary>
        private bool _IsHomed;

        /// <summary>
        /// This is the motor brake on status.
        /// </summary>
        private bool _IsMotorBrakeOn;

        /// <summary>
        /// This is the loop time of the read thread.
        /// </summary>
        private long _ReadLoopTime;

        /// <summary>
        /// This is the current sequence on the indexer.
        /// </summary>
        private ISequenceData _CurrentIndexerSequence;
        #endregion Fields

        #region Properties
        /// <summary>
        /// This is the connection status.
        /// </summary>
        public ConnectionStatuses ConnectionStatus
        {
            get { return _ConnectionStatus; }
            set
            {
                // Every assignment is logged, even when the value does not change.
                EventLog.LogTrace("Connection Status: {0}", value);
                SetProperty(ref _ConnectionStatus, value);
            }
        }

        /// <summary>
        /// This is the hardware configuration.
        /// </summary>
        public HardwareConfiguration HardwareConfiguration
        {
            get { return _HardwareConfiguration; }
            set { SetProperty(ref _HardwareConfiguration, value); }
        }

        /// <summary>
        /// This is the servo status.
        /// </summary>
        public ServoStatuses ServoStatus
        {
            get { return _ServoStatus; }
            set { SetProperty(ref _ServoStatus, value); }
        }

        /// <summary>
        /// This is the sequence step state.
        /// </summary>
        public SequenceStepStates SequenceStepState
        {
            get { return _SequenceStepState; }
            set { SetProperty(ref _SequenceStepState, value); }
        }

        /// <summary>
        /// This is the connected indexer IP address.
        /// </summary>
        public string ConnectedIpAddress
        {
            get { return _ConnectedIpAddress; }
            set { SetProperty(ref _ConnectedIpAddress, value); }
        }

        /// <summary>
        /// This is the ping test status.
        /// </summary>
        public PingTestStatuses PingStatus
        {
            get { return _PingStatus; }
            set { SetProperty(ref _PingStatus, value); }
        }

        /// <summary>
        /// This is the collection of tags on the indexer.
        /// </summary>
        public ICollection<ITag> IndexerTags
        {
            get { return _IndexerTagCollection; }
            protected set { SetProperty(ref _IndexerTagCollection, value); }
        }

        /// <summary>
        /// This is the collection of flags on the indexer.
        /// </summary>
        public ICollection<IFlag> IndexerFlags
        {
            get { return _IndexerFlagCollection; }
            protected set { SetProperty(ref _IndexerFlagCollection, value); }
        }

        /// <summary>
        /// This is the Axis data from the data tags.
        /// </summary>
        public IAxisStatusData ServoAxisData
        {
            get { return _ServoAxisData; }
            set { SetProperty(ref _ServoAxisData, value); }
        }

        /// <summary>
        /// Thsi is the External Encoder Axis data from the data tags.
        /// </summary>
        public IAxisStatusData ExternalEncoderAxisData
        {
            get { return _ExternalEncoderAxisData; }
            set { SetProperty(ref _ExternalEncoderAxisData, value); }
        }

        /// <summary>
        /// This is the observable collection of active alarms.
        /// </summary>
        public ThreadSafeObservableCollection<IIndexerAlarm> TsActiveAlarms
        {
            get { return _TsActiveAlarms; }
            set { SetProperty(ref _TsActiveAlarms, value); }
        }

        /// <summary>
        /// This is the observable collection of alarm history.
        /// </summary>
        public ThreadSafeObservableCollection<IIndexerAlarm> TsAlarmHistory
        {
            get { return _TsAlarmHistory; }
            set { SetProperty(ref _TsAlarmHistory, value); }
        }

        /// <summary>
        /// This is the observable collection of alarm reference topics.
        /// </summary>
        public ThreadSafeObservableCollection<IIndexerAlarmReference> TsAlarmReference
        {
            get { return _TsAlarmReference; }
            set { SetProperty(ref _TsAlarmReference, value); }
        }

        /// <summary>
        /// This is the current indexer configuration.
        /// </summary>
        public string CurrentIndexerConfiguration
        {
            get { return _CurrentIndexerConfiguration; }
            protected set { SetProperty(ref _CurrentIndexerConfiguration, value); }
        }

        /// <summary>
        /// This is the current communication type.
        /// </summary>
        public string CurrentCommType
        {
            get { return _CurrentCommType; }
            protected set { SetProperty(ref _CurrentCommType, value); }
        }

        /// <summary>
        /// This is the firmware version read from the indexer.
        /// </summary>
        public string ControllerFirmwareVersion
        {
            get { return _ControllerFirmwareVersion; }
            protected set { SetProperty(ref _ControllerFirmwareVersion, value); }
        }

        /// <summary>
        /// This is the hardware version read from the indexer.
        /// </summary>
        public string HardwareVersion
        {
            get { return _HardwareVersion; }
            protected set { SetProperty(ref _HardwareVersion, value); }
        }

        /// <summary>
        /// This is the mac address read from the indexer.
        /// </summary>
        public string MacAddress
        {
            get { return _MacAddress; }
            protected set { SetProperty(ref _MacAddress, value); }
        }

        /// <summary>
        /// This is the port A IP address read from the indexer.
        /// </summary>
        public string PortAIpAddress
        {
            get { return _PortAIpAddress; }
            protected set { SetProperty(ref _PortAIpAddress, value); }
        }

        /// <summary>
        /// This is the port A subnet mask read from the indexer.
        /// </summary>
        public string PortASubnetMask
        {
            get { return _PortASubnetMask; }
            protected set { SetProperty(ref _PortASubnetMask, value); }
        }

        /// <summary>
        /// This is the port B IP address read from the indexer.
        /// </summary>
        public string PortBIpAddress
        {
            get { return _PortBIpAddress; }
            protected set { SetProperty(ref _PortBIpAddress, value); }
        }

        /// <summary>
        /// This is the port B subnet mask read from the indexer.
        /// </summary>
        public string PortBSubnetMask
        {
            get { return _PortBSubnetMask; }
            protected set { SetProperty(ref _PortBSubnetMask, value); }
        }

        /// <summary>
        /// This is the default Gateway.
        /// </summary>
        public string DefaultGateway
        {
            get { return _DefaultGateway; }
            protected set { SetProperty(ref _DefaultGateway, value); }
        }

        /// <summary>
        /// This is the motor encoder resolution.
        /// </summary>
        public long MotorEncoderResolution 
        {
            get { return _MotorEncoderResolution; }
            set { SetProperty(ref _MotorEncoderResolution, value); }
        }

        /// <summary>
        /// This is the alarm active status.
        /// </summary>
        public bool IsAlarmActive
        {
            get { return _IsAlarmActive; }
            set { SetProperty(ref _IsAlarmActive, value); }
        }

        /// <summary>
        /// This is the is servo ready status.
        /// </summary>
        public bool IsServoReady
        {
            get { return _IsServoReady; }
            set { SetProperty(ref _IsServoReady, value); }
        }

        /// <summary>
        /// This is is sequence running status.
        /// </summary>
        public bool IsSequenceRunning
        {
            get { return _IsSequenceRunning; }
            set
            {
                // Running and canceled exclude each other, so setting one true clears the other
                // first. Setting false touches nothing else, which keeps the two setters from
                // recursing.
                if (value == true)
                {
                    IsSequenceCanceled = false;
                }
                SetProperty(ref _IsSequenceRunning, value);
            }
        }

        /// <summary>
        /// This is is sequence paused status.
        /// </summary>
        public bool IsSequencePaused
        {
            get { return _IsSequencePaused; }
            set { SetProperty(ref _IsSequencePaused, value); }
        }

        /// <summary>
        /// This is is sequence canceled status.
        /// </summary>
        public bool IsSequenceCanceled
        {
            get { return _IsSequenceCanceled; }
            set
            {
                if (value == true)
                {
                    IsSequenceRunning = false;
                }
                SetProperty(ref _IsSequenceCanceled, value);
            }
        }

        /// <summary>
        /// This is the main power on status.
        /// </summary>
        public bool IsMainPowerOn
        {
            get { return _IsMainPowerOn; }
            set { SetProperty(ref _IsMainPowerOn, value); }
        }

        /// <summary>
        /// This is the negative overtravel status.
        /// </summary>
        public bool IsNegOvertravel
        {
            get { return _IsNegOvertravel; }
            set { SetProperty(ref _IsNegOvertravel, value); }
        }

        /// <summary>
        /// This is the positive overtravel status.
        /// </summary>
        public bool IsPosOvertravel
        {
            get { return _IsPosOvertravel; }
            set { SetProperty(ref _IsPosOvertravel, value); }
        }

        /// <summary>
        /// This is the hardware base block on status.
        /// </summary>
        public bool IsHardwareBaseBlockOn
        {
            get { return _IsHardwareBaseBlockOn; }
            set { SetProperty(ref _IsHardwareBaseBlockOn, value); }
        }

        /// <summary>
        /// This is the is homed status.
        /// </summary>
        public bool IsHomed
        {
            get { return _IsHomed; }
            set { SetProperty(ref _IsHomed, value); }
        }

        /// <summary>
        /// This is the motor brake on status.
        /// </summary>
        public bool IsMotorBrakeOn
        {
            get { return _IsMotorBrakeOn; }
            set { SetProperty(ref _IsMotorBrakeOn, value); }
        }

        /// <summary>
        /// This is the loop time of the read thread.
        /// </summary>
        public long ReadLoopTime
        {
            get { return _ReadLoopTime; }
            set { SetProperty(ref _ReadLoopTime, value); }
        }

        /// <summary>
        /// This is the current sequence data being run by the indexer.
        /// </summary>
        public ISequenceData CurrentIndexerSequence
        {
            get { return _CurrentIndexerSequence; }
            private set { SetProperty(ref _CurrentIndexerSequence, value); }
        }

        /// <summary>
        /// This is the path where the controller can access startup.zip.
        /// </summary>
        protected readonly string StartUpLocation = "startup";

        /// <summary>
        /// This is the path where the controller can access Axis1DrivePn.XML.
        /// </summary>
        protected readonly string DriveParamLocation = "driveParam";

        /// <summary>
        /// This is the path where the controller can access Axis1DrivePn.XML.
        /// </summary>
        protected readonly string CurrentDriveParamLocation = "tempData";

        /// <summary>
        /// This is the path where the controller can access alarm.bmp, load.bmp, NCFinfo.bmp, Space.bmp, main flash, map, and sequence table files.
        /// </summary>
        protected readonly string DataLocation = "data";

        /// <summary>
        /// Total number of flags
        /// </summary>
        private readonly int NumFlags = 90;
        #endregion Properties

        #region Threading
        /// <summary>
        /// This is the stop event for the read thread.
        /// </summary>
        protected readonly EventWaitHandle ReadStop = new ManualResetEvent(false);

        /// <summary>
        /// This is the stop event for the heartbeat thread.
        /// </summary>
        protected readonly EventWaitHandle HeartbeatStop = new ManualResetEvent(false);
        #endregion Threading

        #region Constructor
        /// <summary>
        /// Engine constructor.
        /// </summary>
        [ImportingConstructor]
        public Engine(IDriver indexerCommunicationDriver)
        {
            // Threading Stopwatch Init
            readThreadStopwatch = new Stopwatch();
            ReadLoopTime = 0;

            // Instantiate read and send file functionality libraries
            IndexerCommunicationDriver = indexerCommunicationDriver;
            sendFileFunctionality = new SendFileFunctionality();
            readFileFunctionality = new ReadFileFunctionality();

            // This is the starting value until hardware information replaces it, and the position
            // error conversions depend on it.
            MotorEncoderResolution = DEFAULT_MOTOR_ENCODER_RESOLUTION;

            // Setup connection properties
            ServoStatus = ServoStatuses.NotConnected;
            ServoAxisData = new AxisStatusData(AxisTypes.Servo);
            ExternalEncoderAxisData = new AxisStatusData(AxisTypes.ExternalEncoder);
            IndexerFlags = new Collection<IFlag>();
            // This creates Flag(0) through Flag(NumFlags) inclusive, which is 91 entries for
            // NumFlags = 90. ReadLoop reads every entry on each pass.
            for (int i = 0; i <= this.NumFlags; i++)
            {
                IndexerFlags.Add(new Flag(i));
            }
            IndexerTags = new Collection<ITag>();
            // Every Tags value from OutputControl through AxisHasBeenHomed, in enum order, gets a Tag. A
            // value declared outside that range is never polled or written.
            for (Tags t = Tags.OutputControl; t <= Tags.AxisHasBeenHomed; t++)
            {
                IndexerTags.Add(new Tag(t));
            }
            TsActiveAlarms = new ThreadSafeObservableCollection<IIndexerAlarm>();
            TsAlarmHistory = new ThreadSafeObservableCollection<IIndexerAlarm>();
            TsAlarmReference = new ThreadSafeObservableCollection<IIndexerAlarmReference>();
            HardwareConfiguration = new HardwareConfiguration(false);
            SequenceStepState = SequenceStepStates.None;
            IsAlarmActive = false;
            IsServoReady = false;
            IsSequenceRunning = false;
            IsSequencePaused = false;
            IsSequenceCanceled = false;
            IsMainPowerOn = false;
            IsNegOvertravel = false;
            IsPosOvertravel = false;
            IsHomed = false;
            IsHardwareBaseBlockOn = false;
            IsMotorBrakeOn = false;
        }
        #endregion Constructor

        #region Public Methods
        /// <summary>
        /// This method is used to initilaize the plugin engine.
        /// </summary>
        public void Initialize()
        {
            this.ConnectionStatus = ConnectionStatuses.Disconnected;
        }

        /// <summary>
        /// This method is used to deinitialize the plugin engine.
        /// </summary>
        public void Deinitialize()
        {
            // Any status other than Disconnected, including Connecting or Rebooting, leads to
            // a full Disconnect.
            if (this.ConnectionStatus != ConnectionStatuses.Disconnected)
            {
                Disconnect();
            }
        }

        /// <summary>
        /// This method is used to connect to an indexer.
        /// </summary>
        /// <param name="ipAddress">This is the ip address of the indexer.</param>
        public bool Connect(string ipAddress, IProjectData projectData)
        {
            EventLog.LogTrace("Connecting to indexer.");
            this.ConnectionStatus = ConnectionStatuses.Connecting;
            // The status stays Connecting for the whole driver call. On failure it returns to
            // Disconnected and no thread is started.
            var connected = IndexerCommunicationDriver.Connect(ipAddress);
            if (connected)
            {
                this.ConnectionStatus = ConnectionStatuses.Connected;
                // This must be set before ReadSequenceTable, because every driver file call passes
                // ConnectedIpAddress.
                this.ConnectedIpAddress = ipAddress;
                EventLog.LogTrace("Indexer connection successful, indexer connected.");
                // This fills CurrentIndexerSequence and, through StartReading at its end, starts
                // the read and heartbeat threads. A failed read or parse is only logged, and
                // Connect still returns true.
                ReadSequenceTable(projectData.SequenceData);
                return true;
            }
            else
            {
                this.ConnectionStatus = ConnectionStatuses.Disconnected;
                EventLog.LogTrace("Indexer connection NOT successful, indexer NOT connected.");
                return false;
            }
        }

        /// <summary>
        /// This method is used to disconnect from an indexer.
        /// </summary>
        public void Disconnect()
        {
            // The threads stop first so neither loop uses the driver while it disconnects. The
            // reset inside StopReading runs while the status is still connected, so tags survive
            // it; the reset at the end runs after Disconnected and clears them.
            StopReading();
            this.ConnectedIpAddress = String.Empty;
            this.ConnectionStatus = ConnectionStatuses.Disconnecting;
            try
            {
                IndexerCommunicationDriver.Disconnect();
            }

            catch (SocketException e)
            {
                // Socket and other exceptions are logged and swallowed, and the status still ends
                // at Disconnected.
                EventLog.LogWarn("A socket exception has occurred while attempting to disconnect: {0}", e);
            }

            catch (Exception e)
            {
                EventLog.LogWarn("A general exception has occurred while attempting to disconnect: {0}", e);
            }
                
            this.ConnectionStatus = ConnectionStatuses.Disconnected;
            ResetAllProperties();
        }

        /// <summary>
        /// This method is used to reboot an indexer.
        /// </summary>
        public void Reboot()
        {
            StopReading();
            this.ConnectionStatus = ConnectionStatuses.Rebooting;
            IndexerCommunicationDriver.Reboot();
            //Wait 30 seconds for controller to reboot.
            Thread.Sleep(SEQUENCE_TABLE_TIMEOUT_MS);
            // The caller is blocked for the whole wait. Afterwards the address and status are
            // cleared, and ResetAllProperties also resets the tags because the status is
            // Disconnected.
            this.ConnectedIpAddress = String.Empty;
            this.ConnectionStatus = ConnectionStatuses.Disconnected;
            ResetAllProperties();
        }

        /// <summary>
        /// This method is used to create and read the currentparam.txt file of the indexer.
        /// </summary>
        /// <returns></returns>
        public bool CreateCurrentParamFile(IProjectData projectData)
        {
            // The unit is asked to produce the current parameters. Axis1DrivePn.XML is then read
            // from CurrentDriveParamLocation instead of DriveParamLocation.
            IndexerCommunicationDriver.CreateCurrentParam();
                
            StopReading();
            var readFileDirectory = (readFileFunctionality.CreateReadFilesFolder(projectData.ProjectFile) + "/Axis1DrivePn.XML");
            try
            {
                string fileContents;
                if (IndexerCommunicationDriver.ReadFile(this.ConnectedIpAddress, FileTypes.UserConfiguration, "Axis1DrivePn.XML",
                    (CurrentDriveParamLocation), out fileContents))
                {
                    readFileFunctionality.SaveReadFile(readFileDirectory, fileContents);
                    EventLog.LogTrace("Successfully read {0} file to indexer", readFileDirectory);
                    if (readFileFunctionality.ParseDriveParameters(readFileDirectory, projectData) && this.ParseDriveParameters(projectData))
                    {
                        EventLog.LogTrace("Successfully parsed {0} file from indexer", readFileDirectory);
                    }
                    else
                    {
                        EventLog.LogWarn("Error parsing {0} from indexer", readFileDirectory);
                    }
                }
                else
                {
                    EventLog.LogWarn("Error reading {0} from indexer", readFileDirectory);
                }
                StartReading();

                // True means the attempt finished without an exception; a failed read or parse is
                // only logged.
                return true;
            }
            catch (Exception e)
            {
                EventLog.LogWarn("Error Import {0} from Dirve", e);
                StartReading();
            }
            return false;
        }

        /// <summary>
        /// This method is used to run a ping test with the indexer. 
        /// </summary>
        public void PingTest(string ipAddress)
        {
            // This blocks the caller for the driver ping, then for 3 s showing Pass or Fail, and
            // then returns to NotTested.
            this.PingStatus = PingTestStatuses.InProgress;
            if (IndexerCommunicationDriver.Ping(ipAddress, 5000))
            {
                this.PingStatus = PingTestStatuses.Pass;
                Thread.Sleep(3000);
                this.PingStatus = PingTestStatuses.NotTested;
            }
            else
            {
                this.PingStatus = PingTestStatuses.Fail;
                Thread.Sleep(3000);
                this.PingStatus = PingTestStatuses.NotTested;
            }
        }

        /// <summary>
        /// This method is used to check the hardware versus the project.
        /// </summary>
        /// <param name="ipAddress">This is the ip address of the indexer.</param>
        /// <param name="configFlag">This is the configuration flag.</param>
        /// <param name="driveFlag">This is the drive flag.</param>
        public bool CheckProductType(string ipAddress, IConfigFlag configFlag, IDriveInfo driveFlag)
        {
            try
            {
                // Any exception from the driver or the comparison is swallowed and treated as a
                // mismatch, which leads to Disconnect.
                this.HardwareConfiguration = IndexerCommunicationDriver.CheckProductType(ipAddress);

                var check = this.HardwareConfiguration.CheckHardwareConfiguration(configFlag, driveFlag);
                // Polling starts only when a configuration was found and it matches the project's
                // flags.
                if (this.HardwareConfiguration.ConfigFound && check)
                {
                    StartReading();
                    return true;
                }
            }
            catch (Exception)
            { }
            Disconnect();
            return false;
        }

        /// <summary>
        /// This method is used to set the ip settings.
        /// </summary>
        /// <param name="ipType">This is the IP Setting Type.</param>
        /// <param name="ipPort">This is the IP Setting Port.</param>
        /// <param name="ipAddress">This is the IP Address.</param>
        public void SetIpSettings(IpSettingTypes ipType, IpSettingPorts ipPort, string ipAddress)
        {
            IndexerCommunicationDriver.SetIpSettings(ipType, ipPort, ipAddress);
        }

        /// <summary>
        /// This method is used to reset the active alarms.
        /// </summary>
        public void ResetActiveAlarms()
        {
            IndexerCommunicationDriver.ResetActiveIndexerAlarms();
        }

        /// <summary>
        /// This method is used to reset the alarm history.
        /// </summary>
        public void ResetAlarmHistory()
        {
            IndexerCommunicationDriver.ResetIndexerAlarmHistory(this.ConnectedIpAddress);
        }

        /// <summary>
        /// This method is used to send the axis.xml.
        /// </summary>
        public void SendAxisXml(IProjectData projectData)
        {
            // Only the read loop stops. The heartbeat keeps running and the status properties keep
            // their values during the send.
            StopReadLoopOnly();
            var sendFileDirectory = sendFileFunctionality.GenerateAxisXml(projectData);
            if (IndexerCommunicationDriver.SendFile(this.ConnectedIpAddress, FileTypes.HardwareConfiguration, sendFileDirectory, StartUpLocation))
            {
				EventLog.LogTrace("Successfully sent {0} file to indexer", sendFileDirectory);
            }
            else
            {
                EventLog.LogWarn("Error sending {0} to indexer", sendFileDirectory);
            }
            // The resolution is taken from the hardware configuration whether or not the send
            // succeeded.
            MotorEncoderResolution = HardwareConfiguration.EncoderResolution;
            StartReading();
        }

        /// <summary>
        /// This method is used to send the userdata.xml.
        /// </summary>
        public void SendUserDataXml(IProjectData projectData)
        {
            StopReadLoopOnly();
            var sendFileDirectory = sendFileFunctionality.GenerateUserDataXml(projectData);
            if (IndexerCommunicationDriver.SendFile(this.ConnectedIpAddress, FileTypes.HardwareConfiguration, sendFileDirectory, StartUpLocation))
            {
				EventLog.LogTrace("Successfully sent {0} file to indexer", sendFileDirectory);
            }
            else
            {
                EventLog.LogWarn("Error sending {0} to indexer", sendFileDirectory);
            }
            StartReading();
        }

        /// <summary>
        /// This method is used to send the Axis1DrivePn.XML
        /// </summary>
        public void SendDriveParameterXml(IProjectData projectData)
        {
            StopReadLoopOnly();
            // This must run before the XML is generated. It writes the axis settings into
            // projectData.Drive.DriveParameters and adds any missing parameter.
            GenerateDriveParameters(projectData);
            var sendFileDirectory = sendFileFunctionality.GenerateDriveParameterXml(projectData);
            if (IndexerCommunicationDriver.SendFile(this.ConnectedIpAddress, FileTypes.UserConfiguration, sendFileDirectory, DriveParamLocation))
            {
                EventLog.LogTrace("Successfully sent {0} file to indexer", sendFileDirectory);
            }
            else
            {
                EventLog.LogWarn("Error sending {0} to indexer", sendFileDirectory);
            }
            // This is called even when the send failed.
            IndexerCommunicationDriver.WriteCurrentParam();
            StartReading();
        }

        /// <summary>
        /// This method is used to send the sequence table.
        /// </summary>
        public void SendSequenceTable(IProjectData projectData)
        {
            StopReadLoopOnly();
            // This is replaced before the send, so it reflects the project even if the send or the
            // handshake fails.
            CurrentIndexerSequence = new IndexerSequence(projectData.SequenceData.Steps);
            string directory = sendFileFunctionality.GenerateSequenceTableCsv(projectData);
            var sendFileCsvDirectory = directory + "/SeqTbl.csv";
            var sendFileBinDirectory = directory + "/SeqTblBinary.bin";
            // && short-circuits, so the binary file is not sent when the CSV send fails. Both
            // sends must succeed before the handshake starts.
            if (IndexerCommunicationDriver.SendFile(this.ConnectedIpAddress, FileTypes.UserConfiguration, sendFileCsvDirectory, DataLocation) && 
                IndexerCommunicationDriver.SendFile(this.ConnectedIpAddress, FileTypes.UserConfiguration, sendFileBinDirectory, DataLocation))
            {
                ITag seqTableDataPresentTag = IndexerTags.FirstOrDefault(t => t.Id == Tags.ReadSeqTable);
                ITag checkSeqTableTag = IndexerTags.FirstOrDefault(t => t.Id == Tags.ReadSeqTableBusy);
                ITag commandSuccessTag = IndexerTags.FirstOrDefault(t => t.Id == Tags.ReadSeqTableDone);
                ITag commandErrorTag = IndexerTags.FirstOrDefault(t => t.Id == Tags.ReadSeqTableError);
                ITag isProgramHaltedTag = IndexerTags.FirstOrDefault(t => t.Id == Tags.IsProgramHalted);
                bool timeOutOccurred = false;
                // The handshake runs only when the unit reports the program halted. Otherwise no
                // handshake is attempted and SequenceTableRebootRequired fires.
                if ((bool)isProgramHaltedTag.ReadValue)
                {
                    Stopwatch timeout = new Stopwatch();
                    timeout.Start();
                    bool responsePhaseComplete = false;
                    bool commandPhaseComplete = false;
                    do
                    {
                        // Set again on every pass because ReadWriteAllTags copies ReadValue back
                        // into WriteValue when they differ. With the read loop stopped, this loop
                        // calls ReadWriteAllTags itself. It spins with no delay until the success
                        // or fail flag shows or SEQUENCE_TABLE_TIMEOUT_MS passes.
                        seqTableDataPresentTag.WriteValue = true;
                        ReadWriteAllTags();
                        if (!responsePhaseComplete && (bool)checkSeqTableTag.ReadValue)
                        {
                            responsePhaseComplete = true;
                        }
                        if (!commandPhaseComplete)
                        {
                            if ((bool)commandSuccessTag.ReadValue || (bool)commandErrorTag.ReadValue)
                            {
                                commandPhaseComplete = true;
                            }
                        }
                    } while ((!commandPhaseComplete) && (timeout.ElapsedMilliseconds < SEQUENCE_TABLE_TIMEOUT_MS));
                    timeout.Stop();
                    // There are three outcomes. The success flag with a live connection fires
                    // SequenceTableDownloaded with true. The fail flag or a lost connection fires
                    // it with false. Neither flag within the timeout counts as a timeout and asks
                    // for a reboot.
                    if ((bool)commandSuccessTag.ReadValue && IndexerCommunicationDriver.CheckConnection())
                    {
                        EventLog.LogTrace("Successfully sent {0} file to indexer", sendFileCsvDirectory);
                        EventHelper.FireEvent(this, SequenceTableDownloaded, true);
                    }
                    else if ((bool)commandErrorTag.ReadValue || !IndexerCommunicationDriver.CheckConnection())
                    {
                        EventLog.LogTrace("Error sending {0} file to indexer", sendFileCsvDirectory);
                        EventHelper.FireEvent(this, SequenceTableDownloaded, false);
                    }
                    else
                    {
                        timeOutOccurred = true;
                    }
                }
                else
                {
                    timeOutOccurred = true;
                }
                if (timeOutOccurred)
                {
                    EventHelper.FireEvent(this, SequenceTableRebootRequired);
                }
            }
            else
            {
                EventLog.LogWarn("Error sending {0} to indexer", sendFileCsvDirectory);
            }
            StartReading();
        }

        /// <summary>
        /// This method is used to send the sequence commments file.
        /// </summary>
        /// <param name="project">This is the contents of the project file including a date appended to the beginning.</param>
        public void SendComments(string project, string projectFile)
        {
            StopReadLoopOnly();
            var sendFileDirectory = sendFileFunctionality.GenerateCommentFile(project, projectFile);
            EventLog.LogTrace("Successfully generated comment file on disk");
            if (IndexerCommunicationDriver.SendFile(this.ConnectedIpAddress, FileTypes.UserConfiguration, sendFileDirectory, DataLocation))
            {
                EventLog.LogTrace("Successfully sent {0} file to indexer", sendFileDirectory);
            }
            else
            {
                EventLog.LogWarn("Error sending {0} to indexer", sendFileDirectory);
            }
            StartReading();
        }

        /// <summary>
        /// This method is used to send the current configuration name file from a diffconfig
        /// </summary>
        /// <param name="projectData"></param>
        public void SendCurrentConfigurationName(IProjectData projectData)
        {
            StopReadLoopOnly();
            var sendFileDirectory = sendFileFunctionality.GenerateCurrentConfigurationFile(projectData);
            if (IndexerCommunicationDriver.SendFile(this.ConnectedIpAddress, FileTypes.UserConfiguration, sendFileDirectory, DataLocation))
            {
                EventLog.LogTrace("Successfully sent {0} file to indexer", sendFileDirectory);
            }
            else
            {
                EventLog.LogWarn("Error sending {0} to indexer", sendFileDirectory);
            }
            StartReading();
        }

        /// <summary>
        /// This method is used to restore a "normal" archive based off of commtype and motor.
        /// </summary>
        public bool RestoreDefaultArchive(IConfigFlag configFlag)
        {
            string installFile = string.Empty;

            // Sigma 5 tests for Linear and Sigma 7 tests for Rotary. Any other motion type
            // therefore gets the rotary file on Sigma 5 and the linear file on Sigma 7.
            if (configFlag.ControllerType == ControllerTypes.Sigma5)
            {
                installFile = (configFlag.MotionType == LoadTypes.Linear) ? SIGMA_5_LINEAR_DEFAULT_ARCHIVE_NAME : SIGMA_5_ROTARY_DEFAULT_ARCHIVE_NAME;
            }
            else if (configFlag.ControllerType == ControllerTypes.Sigma7 && configFlag.CommunicationType == CommunicationTypes.MechatrolinkIII && HardwareConfiguration.CommunicationAgnostic)
            {
                installFile = (configFlag.MotionType == LoadTypes.Rotary) ? SIGMA_7_ROTARY_MB_DEFAULT_ARCHIVE_NAME : SIGMA_7_LINEAR_MB_DEFAULT_ARCHIVE_NAME;
            }
            else if (configFlag.ControllerType == ControllerTypes.Sigma7 && configFlag.CommunicationType == CommunicationTypes.EtherNetIp && HardwareConfiguration.CommunicationAgnostic)
            {
                installFile = (configFlag.MotionType == LoadTypes.Rotary) ? SIGMA_7_ROTARY_EIP_DEFAULT_ARCHIVE_NAME : SIGMA_7_LINEAR_EIP_DEFAULT_ARCHIVE_NAME;
            }
            else if (configFlag.ControllerType == ControllerTypes.Sigma7 && configFlag.CommunicationType == CommunicationTypes.MechatrolinkIII && !HardwareConfiguration.CommunicationAgnostic)
            {
                installFile = (configFlag.MotionType == LoadTypes.Rotary) ? SIGMA_7_ROTARY_MB_DEFAULT_ARCHIVE_NAME : SIGMA_7_LINEAR_MB_DEFAULT_ARCHIVE_NAME;
            }
            else if (configFlag.ControllerType == ControllerTypes.Sigma7 && configFlag.CommunicationType == CommunicationTypes.EtherNetIp && !HardwareConfiguration.CommunicationAgnostic)
            {
                installFile = (configFlag.MotionType == LoadTypes.Rotary) ? SIGMA_7_ROTARY_EIP_DEFAULT_ARCHIVE_NAME : SIGMA_7_LINEAR_EIP_DEFAULT_ARCHIVE_NAME;
            }
            // Both threads stay stopped for the whole install. Restoring is not a disconnect
            // state, so the tags keep their values.
            StopReading();
            ConnectionStatus = ConnectionStatuses.Restoring;
            SetProgramHalt(true);
            // Archive files are looked up in an Archives folder beside the executing assembly.
            string installFileDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + System.IO.Path.DirectorySeparatorChar + "Archives" + System.IO.Path.DirectorySeparatorChar + installFile;
            bool archiveSuccessful = IndexerCommunicationDriver.InstallArchive(installFileDirectory, ArchiveInstallationTypes.CleanInstall);
            bool setProgramSuccessful = SetProgramHalt(false);
            // ExPower units also get a drive parameter file from the Specifications folder after
            // the clean install.
            if (HardwareConfiguration.Specification == SpecificationTypes.ExPower)
            {
                var driveFileDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + System.IO.Path.DirectorySeparatorChar + "Specifications" + System.IO.Path.DirectorySeparatorChar + "FT82" + System.IO.Path.DirectorySeparatorChar + "/Axis1DrivePn.XML";
                if (IndexerCommunicationDriver.SendFile(this.ConnectedIpAddress, FileTypes.UserConfiguration, driveFileDirectory, DriveParamLocation))
                {
                    EventLog.LogTrace("Successfully sent {0} file to indexer", driveFileDirectory);
                }
                else
                {
                    EventLog.LogWarn("Error sending {0} to indexer", driveFileDirectory);
                }
            }
            IndexerCommunicationDriver.WriteCurrentParam();
            StartReading();
            // Returns true only when the install and the release of the halt both succeeded.
            return archiveSuccessful && setProgramSuccessful;
        }

        /// <summary>
        /// This method is used to update an archive with a new one.
        /// </summary>
        /// <param name="archiveLocation">Full path to the archive</param>
        /// <returns></returns>
        public bool UpdateArchive(string archiveLocation)
        {
            StopReading();
            ConnectionStatus = ConnectionStatuses.Restoring;
            //Set program_halt to halt program
            SetProgramHalt(true);
            //Read isProgramHalted to ensure it stop running
            IndexerCommunicationDriver.ReadTag(IndexerTags.FirstOrDefault(t => t.Id == Tags.IsProgramHalted));
            // This is the same halt, install and release order as RestoreDefaultArchive, but with
            // AddReplace and without the drive parameter file or WriteCurrentParam.
            bool archiveSuccessful = IndexerCommunicationDriver.InstallArchive(archiveLocation, ArchiveInstallationTypes.AddReplace);
            bool setProgramSuccessful = SetProgramHalt(false);
            StartReading();
            return archiveSuccessful && setProgramSuccessful;
        }
        #endregion Public Methods

        #region Get Hardware Methods
        /// <summary>
        /// This method is used to read the axis.xml.
        /// </summary>
        public void ReadAxisXml(IProjectData projectData)
        {
            // File reads stop both threads. StopReading clears the status properties and alarms,
            // and StartReading fills them again.
            StopReading();
            var readFileDirectory = readFileFunctionality.CreateReadFilesFolder(projectData.ProjectFile) + "/axis.xml";
            string fileContents;
            if(IndexerCommunicationDriver.ReadFile(this.ConnectedIpAddress, FileTypes.HardwareConfiguration, "axis.xml", (StartUpLocation), out fileContents))
            {
                // The contents are saved under the project's read folder first, and parsing works
                // from that saved copy.
                readFileFunctionality.SaveReadFile(readFileDirectory, fileContents);
                EventLog.LogTrace("Successfully read {0} file to indexer", readFileDirectory);
                if (readFileFunctionality.ParseAxisXml(readFileDirectory, projectData))
                {
                    EventLog.LogTrace("Successfully parsed {0} file from indexer", readFileDirectory);
                }
                else
                {
                    EventLog.LogWarn("Error parsing {0} from indexer", readFileDirectory);
                }
            }
            else
            {
                EventLog.LogWarn("Error reading {0} from indexer", readFileDirectory);   
            }
            StartReading();
        }

        /// <summary>
        /// This method is used to read the userdata.xml.
        /// </summary>
        public void ReadUserDataXml(IProjectData projectData)
        {
            StopReading();
            var readFileDirectory = readFileFunctionality.CreateReadFilesFolder(projectData.ProjectFile) + "/userdata.xml";
            string fileContents;
            if (IndexerCommunicationDriver.ReadFile(this.ConnectedIpAddress, FileTypes.HardwareConfiguration, "userdata.xml", (StartUpLocation), out fileContents))
            {
                readFileFunctionality.SaveReadFile(readFileDirectory, fileContents);
                EventLog.LogTrace("Successfully read {0} file to indexer", readFileDirectory);
                if (readFileFunctionality.ParseUserDataXml(readFileDirectory, projectData))
                {
                    EventLog.LogTrace("Successfully parsed {0} file from indexer", readFileDirectory);
                }
                else
                {
                    EventLog.LogWarn("Error parsing {0} from indexer", readFileDirectory);
                }
            }
            else
            {
                EventLog.LogWarn("Error reading {0} from indexer", readFileDirectory);
            }
            StartReading();
        }

        /// <summary>
        /// This method is used to read Axis1DrivePn.XML.
        /// </summary>
        public void ReadDriveParameters(IProjectData projectData)
        {
            StopReading();
            var readFileDirectory = readFileFunctionality.CreateReadFilesFolder(projectData.ProjectFile) + "/Axis1DrivePn.XML";
            string fileContents;
            if (IndexerCommunicationDriver.ReadFile(this.ConnectedIpAddress, FileTypes.UserConfiguration, "Axis1DrivePn.XML", (DriveParamLocation), out fileContents))
            {
                readFileFunctionality.SaveReadFile(readFileDirectory, fileContents);
                EventLog.LogTrace("Successfully read {0} file to indexer", readFileDirectory);
                if (readFileFunctionality.ParseDriveParameters(readFileDirectory, projectData) && this.ParseDriveParameters(projectData))
                {
                    EventLog.LogTrace("Successfully parsed {0} file from indexer", readFileDirectory);
                }
                else
                {
                    EventLog.LogWarn("Error parsing {0} from indexer", readFileDirectory);
                }
            }
            else
            {
                EventLog.LogWarn("Error reading {0} from indexer", readFileDirectory);
            }
            StartReading();
        }
        /// <summary>
        /// This method is used to read the sequence table.
        /// </summary>
        public void ReadSequenceTable(IProjectData projectData)
        {
            StopReading();
            var readFileDirectory = readFileFunctionality.CreateReadFilesFolder(projectData.ProjectFile) + "/SeqTbl.csv";
            string fileContents;
            if (IndexerCommunicationDriver.ReadFile(this.ConnectedIpAddress, FileTypes.UserConfiguration, "SeqTbl.csv", DataLocation, out fileContents))
            {
                readFileFunctionality.SaveReadFile(readFileDirectory, fileContents);
                EventLog.LogTrace("Successfully read {0} file to indexer", readFileDirectory);
                if (readFileFunctionality.ParseSequenceTable(readFileDirectory, projectData))
                {
                    EventLog.LogTrace("Successfully parsed {0} file from indexer", readFileDirectory);
                }
                else
                {
                    EventLog.LogWarn("Error parsing {0} from indexer", readFileDirectory);
                }
            }
            else
            {
                EventLog.LogWarn("Error reading {0} from indexer", readFileDirectory);
            }
            StartReading();
        }
        /// <summary>
        /// This method is used to read the current sequence from the indexer.
        /// </summary>
        /// <param name="sequenceData">The sequence data from project.</param>
        private void ReadSequenceTable(ISequenceData sequenceData)
        {
            StopReading();
            var readFileDirectory = readFileFunctionality.CreateReadFilesFolder(string.Empty) + "/SeqTbl.csv";
            string fileContents;
            if (IndexerCommunicationDriver.ReadFile(this.ConnectedIpAddress, FileTypes.UserConfiguration, "SeqTbl.csv", DataLocation, out fileContents))
            {
                readFileFunctionality.SaveReadFile(readFileDirectory, fileContents);
                EventLog.LogTrace("Successfully read {0} file to indexer", readFileDirectory);
                // A fresh IndexerSequence built from the project's steps receives the parsed
                // table. CurrentIndexerSequence is replaced only after the file was read.
                CurrentIndexerSequence = new IndexerSequence(sequenceData.Steps);
                if (readFileFunctionality.ParseSequenceTable(readFileDirectory, CurrentIndexerSequence))
                {
                    EventLog.LogTrace("Successfully parsed {0} file from indexer", readFileDirectory);
                }
                else
                {
                    EventLog.LogWarn("Error parsing {0} from indexer", readFileDirectory);
                }
            }
            else
            {
                EventLog.LogWarn("Error reading {0} from indexer", readFileDirectory);
            }
            StartReading();
        }

        /// <summary>
        /// This method is used to read the sequence table comments from the indexer.
        /// </summary>
        /// <param name="projectData">The project data.</param>
        /// <returns>The read file directory.</returns>
        public string ReadComments(IProjectData projectData)
        {
            StopReading();
            var readFileDirectory = readFileFunctionality.CreateReadFilesFolder(projectData.ProjectFile) + "/Comment.txt";
            string fileContents;
            if (IndexerCommunicationDriver.ReadFile(this.ConnectedIpAddress, FileTypes.UserConfiguration, "Comment.txt", DataLocation, out fileContents))
            {
                readFileFunctionality.SaveReadFile(readFileDirectory, fileContents);
                EventLog.LogTrace("Successfully read {0} file to indexer", readFileDirectory);
                if (readFileFunctionality.ParseSequenceComments(readFileDirectory, projectData))
                {
                    EventLog.LogTrace("Successfully parsed {0} file from indexer", readFileDirectory);
                    // The saved path is returned only when parsing succeeded; every other path
                    // returns null. Reading restarts either way.
                    StartReading();
                    return readFileDirectory;
                }
                else
                {
                    EventLog.LogWarn("Error parsing {0} from indexer", readFileDirectory);
                }
            }
            else
            {
                EventLog.LogWarn("Error reading {0} from indexer", readFileDirectory);
            }
            StartReading();
            return null;
        }

        /// <summary>
        /// This method is used to read the currentconfiguration.txt to get the name of the currently loaded archive
        /// </summary>
        /// <returns></returns>
        public string ReadCurrentConfigurationFile()
        {
            string fileContents;
            if (IndexerCommunicationDriver.ReadFile(this.ConnectedIpAddress, FileTypes.UserConfiguration, "CurrentConfiguration.txt", DataLocation, out fileContents))
            {
                try
                {
                    // CurrentConfiguration.txt is comma separated. Field 0 is the configuration
                    // name, field 1 is read by ReadCurrentCommType and field 2 by
                    // ReadVelocityFeedForward. An empty first field, a failed read or an exception
                    // all give "Unknown".
                    string[] temp = fileContents.Split(',');
                    if (temp.First() == "")
                    {
                        return "Unknown";
                    }
                    else
                    {
                        return temp.First();
                    }
                }
                catch (Exception ex)
                {
                    EventLog.LogWarn("A general exception has occured while reading currentconfiguration.txt: {0", ex);
                    return "Unknown";
                }
            }
            return "Unknown";
        }

        /// <summary>
        /// This method is used to read the currentconfiguration.txt to get what comm type is currently in use.
        /// </summary>
        /// <returns></returns>
        public string ReadCurrentCommType()
        {
            string fileContents;
            if (IndexerCommunicationDriver.ReadFile(this.ConnectedIpAddress, FileTypes.UserConfiguration, "CurrentConfiguration.txt", DataLocation, out fileContents))
            {
                try
                {
                    // This throws when the file has no comma, and the catch turns that into
                    // "Unknown".
                    string temp = fileContents.Split(',')[1];
                    if (temp == "")
                    {
                        return "Unknown";
                    }
                    else
                    {
                        return temp;
                    }
                }
                catch (Exception ex)
                {
                    EventLog.LogWarn("A general exception has occurred while reading currentconfigutation.txt: {0}", ex);
                    return "Unknown";
                }
            }
            return "Unknown";
        }

        /// <summary>
        /// This method is used to parse the axis comments.
        /// </summary>
        /// <param name="currentProjectData"></param>
        /// <param name="newProjectData"></param>
        public void ParseAxisComments(IProjectData currentProjectData, IProjectData newProjectData)
        {
            //General
            currentProjectData.Properties.Customer = newProjectData.Properties.Customer;
            // The listed fields are copied one by one from newProjectData into currentProjectData.
            // Fields not listed, such as force limits, hall sensors, linear scale pitch and motor
            // brake enable, keep their current values.
            currentProjectData.Properties.Engineer = newProjectData.Properties.Engineer;
            currentProjectData.Properties.Notes = newProjectData.Properties.Notes;
            currentProjectData.Properties.Version = newProjectData.Properties.Version;

            //Firmware
            currentProjectData.AxisData.CurrentFirmwareVersion = newProjectData.AxisData.CurrentFirmwareVersion;

            //Ethernet
            currentProjectData.AxisData.EthernetSettings.DefaultGateway = newProjectData.AxisData.EthernetSettings.DefaultGateway;
            //Port A
            currentProjectData.AxisData.EthernetSettings.PortA.IPAddress = newProjectData.AxisData.EthernetSettings.PortA.IPAddress;
            currentProjectData.AxisData.EthernetSettings.PortA.SubnetMask = newProjectData.AxisData.EthernetSettings.PortA.SubnetMask;
            //Port B
            currentProjectData.AxisData.EthernetSettings.PortB.IPAddress = newProjectData.AxisData.EthernetSettings.PortB.IPAddress;
            currentProjectData.AxisData.EthernetSettings.PortB.SubnetMask = newProjectData.AxisData.EthernetSettings.PortB.SubnetMask;

            //Switch
            currentProjectData.AxisData.ConfigFlag.CommunicationType = newProjectData.AxisData.ConfigFlag.CommunicationType;
            currentProjectData.AxisData.ConfigFlag.ControllerType = newProjectData.AxisData.ConfigFlag.ControllerType;
            currentProjectData.AxisData.ConfigFlag.MotionType = newProjectData.AxisData.ConfigFlag.MotionType;

            //Units
            currentProjectData.AxisData.Units.LoadType = newProjectData.AxisData.Units.LoadType;
            currentProjectData.AxisData.Units.DistanceUnit = newProjectData.AxisData.Units.DistanceUnit;
            currentProjectData.AxisData.Units.LoadSettings.FeedConstant = newProjectData.AxisData.Units.LoadSettings.FeedConstant;
            currentProjectData.AxisData.Units.LoadSettings.MachineCycle = newProjectData.AxisData.Units.LoadSettings.MachineCycle;
            currentProjectData.AxisData.Units.TransmissionSettings.InputRevs = newProjectData.AxisData.Units.TransmissionSettings.InputRevs;
            currentProjectData.AxisData.Units.TransmissionSettings.OutputRevs = newProjectData.AxisData.Units.TransmissionSettings.OutputRevs;

            //Limits
            currentProjectData.AxisData.Options.Limits.CheckForPositionError = newProjectData.AxisData.Options.Limits.CheckForPositionError;
            currentProjectData.AxisData.Options.Limits.ForwardTorqueLimit = newProjectData.AxisData.Options.Limits.ForwardTorqueLimit;
            currentProjectData.AxisData.Options.Limits.MaximumPositionError = newProjectData.AxisData.Options.Limits.MaximumPositionError;
            currentProjectData.AxisData.Options.Limits.PositionCompletionWindow = newProjectData.AxisData.Options.Limits.PositionCompletionWindow;
            currentProjectData.AxisData.Options.Limits.ReverseTorqueLimit = newProjectData.AxisData.Options.Limits.ReverseTorqueLimit;

            currentProjectData.AxisData.Options.Limits.UseTorqueLimits = newProjectData.AxisData.Options.Limits.UseTorqueLimits;
            currentProjectData.AxisData.Options.Limits.UseHardwareOverTravels = newProjectData.AxisData.Options.Limits.UseHardwareOverTravels;

            //Encoder
            currentProjectData.AxisData.Options.EncoderSettings.MotorDirection = newProjectData.AxisData.Options.EncoderSettings.MotorDirection;
            currentProjectData.AxisData.Options.EncoderSettings.MultiTurnLimitSetting = newProjectData.AxisData.Options.EncoderSettings.MultiTurnLimitSetting;
            currentProjectData.AxisData.Options.EncoderSettings.BrakeDelaySetting = newProjectData.AxisData.Options.EncoderSettings.BrakeDelaySetting;
            currentProjectData.AxisData.Options.EncoderSettings.UseAbsoluteEncoderData = newProjectData.AxisData.Options.EncoderSettings.UseAbsoluteEncoderData;
            currentProjectData.AxisData.Options.EncoderSettings.UseAbsoluteAsSingleTurn = newProjectData.AxisData.Options.EncoderSettings.UseAbsoluteAsSingleTurn;
            
            //Options
            currentProjectData.AxisData.Options.DynamicBrakeCircuitEnabled = newProjectData.AxisData.Options.DynamicBrakeCircuitEnabled;
            currentProjectData.AxisData.Options.PermissableRegenWattage = newProjectData.AxisData.Options.PermissableRegenWattage;
            currentProjectData.AxisData.Options.PowerPhase = newProjectData.AxisData.Options.PowerPhase;
            currentProjectData.AxisData.Options.RegenResistance = newProjectData.AxisData.Options.RegenResistance;
            
            //Tuning Settings
            currentProjectData.AxisData.Options.TuningSettings.LoadLevel = newProjectData.AxisData.Options.TuningSettings.LoadLevel;
            currentProjectData.AxisData.Options.TuningSettings.TuninglessRigidityLevel = newProjectData.AxisData.Options.TuningSettings.TuninglessRigidityLevel;
            currentProjectData.AxisData.Options.TuningSettings.UseTuninglessMode = newProjectData.AxisData.Options.TuningSettings.UseTuninglessMode;
            currentProjectData.AxisData.Options.TuningSettings.UseVelocityFeedForward = newProjectData.AxisData.Options.TuningSettings.UseVelocityFeedForward;
            
            //S Curve Setting
            currentProjectData.AxisData.Options.SCurveSettings.SCurveFilter = newProjectData.AxisData.Options.SCurveSettings.SCurveFilter;
            currentProjectData.AxisData.Options.SCurveSettings.UseSCurveFilter = newProjectData.AxisData.Options.SCurveSettings.UseSCurveFilter;

            //External Encoder
            currentProjectData.AxisData.ExternalEncoder.EnableExternalEncoder = newProjectData.AxisData.ExternalEncoder.EnableExternalEncoder;
            currentProjectData.AxisData.ExternalEncoder.CountsPerRevolution = newProjectData.AxisData.ExternalEncoder.CountsPerRevolution;
            currentProjectData.AxisData.ExternalEncoder.EncoderDirection = newProjectData.AxisData.ExternalEncoder.EncoderDirection;
            currentProjectData.AxisData.ExternalEncoder.PulseTrainType = newProjectData.AxisData.ExternalEncoder.PulseTrainType;
            currentProjectData.AxisData.ExternalEncoder.LoadType = newProjectData.AxisData.ExternalEncoder.LoadType;
            currentProjectData.AxisData.ExternalEncoder.Unit = newProjectData.AxisData.ExternalEncoder.Unit;
            currentProjectData.AxisData.ExternalEncoder.Transmission.InputRevs = newProjectData.AxisData.ExternalEncoder.Transmission.InputRevs;
            currentProjectData.AxisData.ExternalEncoder.Transmission.OutputRevs = newProjectData.AxisData.ExternalEncoder.Transmission.OutputRevs;
            currentProjectData.AxisData.ExternalEncoder.Load.FeedConstant = newProjectData.AxisData.ExternalEncoder.Load.FeedConstant;
            currentProjectData.AxisData.ExternalEncoder.Load.MachineCycle = newProjectData.AxisData.ExternalEncoder.Load.MachineCycle;

            currentProjectData.AxisData.Options.EncoderSettings.SerialResolution = newProjectData.AxisData.Options.EncoderSettings.SerialResolution;
        }

        /// <summary>
        /// This method is used to parse the drive parameters.
        /// </summary>
        /// <param name="projectData">The project data.</param>
        public bool ParseDriveParameters(IProjectData projectData)
        {
            // Each parameter is looked up by number and skipped when absent, except parameter 14
            // on Sigma 7, whose absence disables the external encoder. MotorEncoderResolution is
            // set first because the rotary position conversions below divide by it. An exception
            // returns false, and settings already updated by then stay updated.
            try
            {
                //Axis Settings
                MotorEncoderResolution = HardwareConfiguration.EncoderResolution;

                //Encoder Settings
                //MotorDirection
                IDriveParameter DriveParameter000 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 0);
                if (DriveParameter000 != null)
                {
                    // Only the last hex digit decides. 0x1000 renders as "1000", which ends in 0,
                    // so Normal; 0x1001 gives Reverse. The 0x1000 that GenerateDriveParameters
                    // adds for Sigma 7 linear is ignored here.
                    string hexValue = DriveParameter000.Value.ToString("X");
                    if (hexValue[hexValue.Length - 1] == '0')
                    {
                        projectData.AxisData.Options.EncoderSettings.MotorDirection = MotorDirections.Normal;
                    }
                    else
                    {
                        projectData.AxisData.Options.EncoderSettings.MotorDirection = MotorDirections.Reverse;
                    }
                }

                //Options
                //DynamicBrakeCircuitEnabled
                IDriveParameter DriveParameter001 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1);
                if (DriveParameter001 != null)
                {
                    // Only exactly 0x10 counts as enabled; GenerateDriveParameters writes 0x10 or
                    // 0x12.
                    projectData.AxisData.Options.DynamicBrakeCircuitEnabled = DriveParameter001.Value == 0x10;
                }

                //UseAbsoluteEncoderData
                //MultiTurnLimitSetting
                IDriveParameter DriveParameter002 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 2);
                if (DriveParameter002 != null)
                {
                    // Sigma 5 sets both flags from 0x11 alone. Sigma 7 maps 0x211 to absolute
                    // single turn, 0x11 to absolute multi turn and 0x111 to neither, and any other
                    // value leaves both flags unchanged. Parameter 517 below can override
                    // UseAbsoluteEncoderData on Sigma 5.
                    if (projectData.AxisData.ConfigFlag.ControllerType == ControllerTypes.Sigma5)
                    {
                        projectData.AxisData.Options.EncoderSettings.UseAbsoluteEncoderData = DriveParameter002.Value == 0x11;
                        projectData.AxisData.Options.EncoderSettings.UseAbsoluteAsSingleTurn = DriveParameter002.Value == 0x11;
                    }
                    if (projectData.AxisData.ConfigFlag.ControllerType == ControllerTypes.Sigma7)
                    {
                        if (DriveParameter002.Value == 0x211)
                        {
                            projectData.AxisData.Options.EncoderSettings.UseAbsoluteEncoderData = true;
                            projectData.AxisData.Options.EncoderSettings.UseAbsoluteAsSingleTurn = true;
                        }
                        if (DriveParameter002.Value == 0x111)
                        {
                            projectData.AxisData.Options.EncoderSettings.UseAbsoluteEncoderData = false;
                            projectData.AxisData.Options.EncoderSettings.UseAbsoluteAsSingleTurn = false;
                        }
                        if (DriveParameter002.Value == 0x11)
                        {
                            projectData.AxisData.Options.EncoderSettings.UseAbsoluteEncoderData = true;
                            projectData.AxisData.Options.EncoderSettings.UseAbsoluteAsSingleTurn = false;
                        }
                    }
                }

                //PowerPhase
                IDriveParameter DriveParameter011 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 11);
                if (DriveParameter011 != null)
                {
                    string tempbyte = DriveParameter011.Value.ToString("x4");
                    // x4 pads the value to four hex digits, and the second digit decides. 0x0100
                    // gives "0100", digit 1, so Three; 0x0000 gives Single.
                    projectData.AxisData.Options.PowerPhase = (Convert.ToInt32(new string(tempbyte[1], 1)) == 0 ? InputPowerPhases.SinglePhaseAC : InputPowerPhases.ThreePhaseAC);
                }

                if (projectData.AxisData.ConfigFlag.ControllerType == ControllerTypes.Sigma7)
                {
                    //ExternalEncoder.EnableExternalEncoder
                    //ExternalEncoder.EncoderDirection
                    IDriveParameter DriveParameter014 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 14);
                    if (DriveParameter014 != null)
                    {
                        char[] tempbyte = DriveParameter014.Value.ToString("x4").ToCharArray();
                        // The first of four hex digits decides. 0 disables the external encoder, 3
                        // means Reverse, and any other non-zero digit means Normal. For example,
                        // 0x3000 gives enabled and Reverse.
                        projectData.AxisData.ExternalEncoder.EnableExternalEncoder = (tempbyte[0] == '0' ? false : true);
                        if (projectData.AxisData.ExternalEncoder.EnableExternalEncoder)
                        {
                            projectData.AxisData.ExternalEncoder.EncoderDirection = (tempbyte[0] == '3' ? MotorDirections.Reverse : MotorDirections.Normal);
                        }
                    }
                    else
                    {
                        projectData.AxisData.ExternalEncoder.EnableExternalEncoder = false;
                    }
                }

                //Linear Settings

                if (projectData.AxisData.ConfigFlag.MotionType == LoadTypes.Linear)
                {
                    //HallSensorsEnabled
                    //LinearScaleDirection
                    IDriveParameter DriveParameter128 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 128);
                    if (DriveParameter128 != null)
                    {
                        // Bit 0 set means hall sensors off, an inverted sense. Bit 4 set means
                        // Reverse. For example, 0x11 gives halls off and Reverse.
                        BitArray temp = new BitArray(new int[] { DriveParameter128.Value });
                        projectData.AxisData.Options.EncoderSettings.HallSensorsEnabled = temp[0] == true ? false : true;
                        projectData.AxisData.Options.EncoderSettings.LinearScaleDirection = temp[4] == true ? MotorDirections.Reverse : MotorDirections.Normal;
                    }
                }

                //Tuningless
                IDriveParameter DriveParameter368 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 368);
                if (DriveParameter368 != null)
                {
                    // Zero is read as tuningless off, rigidity Level_0 and load Medium. Otherwise
                    // the four hex digits are load level, rigidity level, an unread digit and the
                    // tuningless flag. For example, 0x1401 gives load 1, rigidity 4 and tuningless
                    // on.
                    if (DriveParameter368.Value == 0)
                    {
                        projectData.AxisData.Options.TuningSettings.UseTuninglessMode = false;
                        projectData.AxisData.Options.TuningSettings.TuninglessRigidityLevel = TuninglessRigidityLevels.Level_0;
                        projectData.AxisData.Options.TuningSettings.LoadLevel = LoadLevels.Medium;
                    }
                    else
                    {
                        string tempbyte = DriveParameter368.Value.ToString("x4");
                        projectData.AxisData.Options.TuningSettings.LoadLevel = (LoadLevels)Convert.ToInt32(new string(tempbyte[0], 1));
                        projectData.AxisData.Options.TuningSettings.TuninglessRigidityLevel = (TuninglessRigidityLevels)Convert.ToInt32(new string(tempbyte[1], 1));
                        projectData.AxisData.Options.TuningSettings.UseTuninglessMode = Convert.ToInt32(new string(tempbyte[3], 1)) == 1;
                    }
                }

                //Velocity Feed Forward.
                projectData.AxisData.Options.TuningSettings.UseVelocityFeedForward = ReadVelocityFeedForward();

                //UseAbsoluteEncoderData
                //MultiTurnLimitSetting
                IDriveParameter DriveParameter517 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 517);
                if (DriveParameter517 != null)
                {
                    // This runs after parameter 2. On Sigma 5, zero turns UseAbsoluteEncoderData
                    // off and any other value turns it on, whatever parameter 2 said. Sigma 7
                    // takes only the multi-turn limit.
                    if (projectData.AxisData.ConfigFlag.ControllerType == ControllerTypes.Sigma5)
                    {
                        if (DriveParameter517.Value == 0)
                        {
                            projectData.AxisData.Options.EncoderSettings.UseAbsoluteEncoderData = false;
                            projectData.AxisData.Options.EncoderSettings.MultiTurnLimitSetting = 0;
                        }
                        else
                        {
                            projectData.AxisData.Options.EncoderSettings.UseAbsoluteEncoderData = true;
                            projectData.AxisData.Options.EncoderSettings.MultiTurnLimitSetting = DriveParameter517.Value;
                        }
                    }
                    if (projectData.AxisData.ConfigFlag.ControllerType == ControllerTypes.Sigma7)
                    {
                        projectData.AxisData.Options.EncoderSettings.MultiTurnLimitSetting = DriveParameter517.Value;
                    }
                }

                //Linear Scale
                if (projectData.AxisData.ConfigFlag.MotionType == LoadTypes.Linear)
                {
                    //LinearScale Pitch
                    IDriveParameter DriveParameter642 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 642);
                    if (DriveParameter642 != null)
                    {
                        // The value is in hundredths and int division truncates, so 2050 gives 20.
                        projectData.AxisData.Units.LoadSettings.LinearScalePitch = DriveParameter642.Value / 100;
                    }
                }

                //Limits

                //Forward Torque Limit
                //Reverse Torque Limit
                //Use Torque Limits
                bool UseTorqueLimitOne = false;
                IDriveParameter DriveParameter1026 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1026);
                if (DriveParameter1026 != null)
                {
                    // A limit below 800 counts as in use, and GenerateDriveParameters writes 800
                    // when limits are off. Either direction below 800 turns UseTorqueLimits on.
                    // With neither parameter present it ends false.
                    UseTorqueLimitOne = (DriveParameter1026.Value < 800);
                    projectData.AxisData.Options.Limits.ForwardTorqueLimit = DriveParameter1026.Value;
                }
                IDriveParameter DriveParameter1027 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1027);
                bool UseTorqueLimitTwo = false;
                if (DriveParameter1027 != null)
                {
                    UseTorqueLimitTwo = (DriveParameter1027.Value < 800);
                    projectData.AxisData.Options.Limits.ReverseTorqueLimit = DriveParameter1027.Value;
                }
                projectData.AxisData.Options.Limits.UseTorqueLimits = UseTorqueLimitTwo || UseTorqueLimitOne;

                //Forward Force Limit
                //Reverse Force Limit
                //Use Force Limits
                IDriveParameter DriveParameter1155 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1155);
                bool UseForceLimitOne = false;
                if (DriveParameter1155 != null)
                {
                    // This uses the same 800 rule as the torque limits. It is read for every
                    // motion type, while GenerateDriveParameters writes these parameters only for
                    // linear axes.
                    UseForceLimitOne = (DriveParameter1155.Value < 800);
                    projectData.AxisData.Options.Limits.ForwardForceLimit = DriveParameter1155.Value;
                }
                IDriveParameter DriveParameter1156 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1156);
                bool UseForceLimitTwo = false;
                if (DriveParameter1156 != null)
                {
                    UseForceLimitTwo = (DriveParameter1156.Value < 800);
                    projectData.AxisData.Options.Limits.ReverseForceLimit = DriveParameter1156.Value;
                }
                projectData.AxisData.Options.Limits.UseForceLimits = UseForceLimitTwo || UseForceLimitOne;

                //Brake Delay
                IDriveParameter DriveParameter1286 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1286);
                if (DriveParameter1286 != null)
                {
                    // Zero disables the brake. Otherwise the delay is the value times 10, so 5
                    // gives 50. Parameter 1295 below, when present, overrides MotorBrakeEnabled.
                    if (DriveParameter1286.Value == 0)
                    {
                        projectData.AxisData.Options.EncoderSettings.MotorBrakeEnabled = false;
                        projectData.AxisData.Options.EncoderSettings.BrakeDelaySetting = 0;
                    }
                    else
                    {
                        projectData.AxisData.Options.EncoderSettings.MotorBrakeEnabled = true;
                        projectData.AxisData.Options.EncoderSettings.BrakeDelaySetting = DriveParameter1286.Value * 10;
                    }
                }

                //RestColOut Positive
                //RestColOut Negative
                //Hardware OVT Positive
                //Hardware OVT Negative
                //Use Hardware OVT
                IDriveParameter DriveParameter1290 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1290);
                if (DriveParameter1290 != null)
                {
                    // Only exactly 0x1881 counts as using hardware overtravels, which matches what
                    // GenerateDriveParameters writes.
                    projectData.AxisData.Options.Limits.UseHardwareOverTravels = DriveParameter1290.Value == 0x1881;
                }

                //Motor Brake Enabled
                IDriveParameter DriveParameter1295 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1295);
                if (DriveParameter1295 != null)
                {
                    projectData.AxisData.Options.EncoderSettings.MotorBrakeEnabled = DriveParameter1295.Value == 0x100;
                }

                //PosErrorOverFlowLevel
                //PosCompleteRange
                //EnablePosError
                //EnablePosComplete

                //In order to set the values for Maximum Position Error and Position Completion Window, we need Feed Constant and Motor Encoder Resoltuion
                //Maximum Position Error
                IDriveParameter DriveParameter1312 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1312);
                if (DriveParameter1312 != null)
                {
                    // 1073741823 is what GenerateDriveParameters writes when the check is off, so
                    // it reads back as disabled.
                    if (DriveParameter1312.Value == 1073741823)
                    {
                        projectData.AxisData.Options.Limits.CheckForPositionError = false;
                        projectData.AxisData.Options.Limits.MaximumPositionError = 0;
                    }
                    else
                    {
                        //So that we are not dependent on Linear/Rotary and Sigma5/Sigma7, use the Engineering Units.
                        double temp = 0;

                        if (projectData.AxisData.ConfigFlag.MotionType == LoadTypes.Rotary)
                        {
                            // This converts counts to engineering units. Counts divided by the
                            // resolution give motor revolutions, which are scaled by output over
                            // input revs and by the feed constant. For example, 5242880 counts at
                            // 1048576 per rev, 1:1, with a feed constant of 360 gives 1800.
                            temp = ((((double)DriveParameter1312.Value / (double)MotorEncoderResolution)
                                * projectData.AxisData.Units.TransmissionSettings.OutputRevs)
                                / projectData.AxisData.Units.TransmissionSettings.InputRevs)
                                * projectData.AxisData.Units.LoadSettings.FeedConstant;
                        }
                        else
                        {
                            // For linear axes, counts are divided by the serial resolution,
                            // multiplied by the scale pitch, divided by 1000, then multiplied by
                            // the feed constant.
                            temp = (((((double)DriveParameter1312.Value / (double)(int)projectData.AxisData.Options.EncoderSettings.SerialResolution)
                                * projectData.AxisData.Units.LoadSettings.LinearScalePitch) / 1000)
                                * projectData.AxisData.Units.LoadSettings.FeedConstant);
                        }

                        // Any positive result enables the check, and the value is rounded to two
                        // decimals.
                        projectData.AxisData.Options.Limits.CheckForPositionError = (temp > 0);
                        projectData.AxisData.Options.Limits.MaximumPositionError = Math.Round(temp, 2);
                    }
                }

                //Position Completion Window
                IDriveParameter DriveParameter1314 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1314);
                if (DriveParameter1314 != null)
                {
                    if (DriveParameter1314.Value == 0)
                    {
                        projectData.AxisData.Options.Limits.PositionCompletionWindow = 0;
                    }
                    else
                    {
                        //So that we are not dependent on Linear/Rotary and Sigma5/Sigma7, use the Engineering Units.
                        double temp = 0;

                        if (projectData.AxisData.ConfigFlag.MotionType == LoadTypes.Rotary)
                        {
                            // This uses the same conversion as the maximum position error; a zero
                            // parameter stays a zero window.
                            temp = ((((double)DriveParameter1314.Value / (double)MotorEncoderResolution)
                                * projectData.AxisData.Units.TransmissionSettings.OutputRevs)
                                / projectData.AxisData.Units.TransmissionSettings.InputRevs)
                                * projectData.AxisData.Units.LoadSettings.FeedConstant;
                        }
                        else
                        {
                            temp = (((((double)DriveParameter1314.Value / (double)(int)projectData.AxisData.Options.EncoderSettings.SerialResolution)
                                * (projectData.AxisData.Units.LoadSettings.LinearScalePitch / 1000))
                                * projectData.AxisData.Units.LoadSettings.FeedConstant));
                        }

                        projectData.AxisData.Options.Limits.PositionCompletionWindow = Math.Round(temp, 2);
                    }
                }

                //Permissable Regeneration Power - convert to Watts.
                IDriveParameter DriveParameter1536 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1536);
                if (DriveParameter1536 != null)
                {
                    // The value is in tens of watts, so 12 gives 120 W.
                    projectData.AxisData.Options.PermissableRegenWattage = DriveParameter1536.Value * 10;
                }

                //External Regeneration Resistor Value
                if (projectData.AxisData.ConfigFlag.ControllerType == ControllerTypes.Sigma7)
                {
                    IDriveParameter DriveParameter1539 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1539);
                    if (DriveParameter1539 != null)
                    {
                        // The value is in hundredths, so 2550 gives 25.5.
                        projectData.AxisData.Options.RegenResistance = Convert.ToDouble(DriveParameter1539.Value) / 100;
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                EventLog.LogWarn("Error Parsing file: {0}", ex);
            }
            return false;
        }

        /// <summary>
        /// Reads currentconfiguration.txt to get the velocity feed forward setting.
        /// </summary>
        private bool ReadVelocityFeedForward()
        {
            string fileContents;
            if (IndexerCommunicationDriver.ReadFile(this.ConnectedIpAddress, FileTypes.UserConfiguration, "CurrentConfiguration.txt", DataLocation, out fileContents))
            {
                try
                {
                    string StrVff = fileContents.Split(',')[2];
                    // VffOn and an empty field mean on, and VffOff means off. Any other value, a
                    // missing third field, an exception or a failed read all fall back to on.
                    switch (StrVff)
                    {
                        case "VffOn":
                            return true;
                        case "":
                            return true;
                        case "VffOff":
                            return false;
                    }
                }
                catch (Exception ex)
                {
                    EventLog.LogWarn("A general exception has occurred while reading currentconfigutation.txt: {0}", ex);
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// This method is used to generate the drive parameter values.
        /// Note:  These should match the defaultNew.zip archives base versions.
        /// </summary>
        /// <param name="projectData">The project data.</param>
        private void GenerateDriveParameters(IProjectData projectData)
        {
            #region X000
            // Each parameter below is first added with a default when missing and then overwritten
            // from the axis settings. A default survives only where the value is edited digit by
            // digit, as for 11 and 14, or not overwritten at all, as for 1039.
            IDriveParameter DriveParameter000 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 0);
            if (DriveParameter000 == null)
            {
                DriveParameter000 = new DriveParameter(0, 0, DriveParameterTypes.DriveSetting);
                projectData.Drive.DriveParameters.Add(DriveParameter000);
            }
            int Sigma7LinearValue = 0;
            if (projectData.AxisData.ConfigFlag.ControllerType == ControllerTypes.Sigma7 && projectData.AxisData.ConfigFlag.MotionType == LoadTypes.Linear)
            {
                Sigma7LinearValue = 0x1000;
            }
            // The direction enum value is written, plus 0x1000 on Sigma 7 linear.
            // ParseDriveParameters checks only the last hex digit.
            DriveParameter000.Value = (int)projectData.AxisData.Options.EncoderSettings.MotorDirection + Sigma7LinearValue;
            #endregion X000

            #region X001
            IDriveParameter DriveParameter001 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1);
            if (DriveParameter001 == null)
            {
                DriveParameter001 = new DriveParameter(1, 0x12, DriveParameterTypes.DriveSetting);
                projectData.Drive.DriveParameters.Add(DriveParameter001);
            }
            DriveParameter001.Value = projectData.AxisData.Options.DynamicBrakeCircuitEnabled ? 0x10 : 0x12;
            #endregion X001

            #region X002
            IDriveParameter DriveParameter002 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 2);
            if (DriveParameter002 == null)
            {
                DriveParameter002 = new DriveParameter(2, 0x111, DriveParameterTypes.DriveSetting);
                projectData.Drive.DriveParameters.Add(DriveParameter002);
            }

            if (projectData.AxisData.ConfigFlag.ControllerType == ControllerTypes.Sigma7)
            {
                if (projectData.AxisData.Options.EncoderSettings.UseAbsoluteEncoderData)
                {
                    // Sigma 7 writes 0x211 for absolute single turn, 0x11 for absolute multi turn
                    // and 0x111 for neither. Sigma 5 writes only 0x11 or 0x111, so
                    // UseAbsoluteAsSingleTurn is not stored for it.
                    DriveParameter002.Value = projectData.AxisData.Options.EncoderSettings.UseAbsoluteAsSingleTurn ? 0x211 : 0x11;
                }
                else
                {
                    DriveParameter002.Value = 0x111;
                }
            }
            else if (projectData.AxisData.ConfigFlag.ControllerType == ControllerTypes.Sigma5)
            {
                DriveParameter002.Value = projectData.AxisData.Options.EncoderSettings.UseAbsoluteEncoderData ? 0x11 : 0x111;
            }
            #endregion X002

            #region X011
            IDriveParameter DriveParameter011 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 11);
            if (DriveParameter011 == null)
            {
                DriveParameter011 = new DriveParameter(11, 0, DriveParameterTypes.DriveSetting);
                projectData.Drive.DriveParameters.Add(DriveParameter011);
            }
            char[] tempbyte = DriveParameter011.Value.ToString("x4").ToCharArray();
            // Only the second hex digit changes and the others are kept, so 0x0000 becomes 0x0100
            // (256) for three phase.
            tempbyte[1] = projectData.AxisData.Options.PowerPhase == InputPowerPhases.SinglePhaseAC ? '0' : '1';
            DriveParameter011.Value = Int32.Parse(new string(tempbyte), System.Globalization.NumberStyles.HexNumber);
            #endregion X011

            #region X014
            if (projectData.AxisData.ConfigFlag.ControllerType == ControllerTypes.Sigma7)
            {
                if (projectData.AxisData.ExternalEncoder.EnableExternalEncoder)
                {
                    IDriveParameter DriveParameter014 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 14);

                    if (DriveParameter014 == null)
                    {
                        DriveParameter014 = new DriveParameter(14, 0, DriveParameterTypes.DriveSetting);
                        projectData.Drive.DriveParameters.Add(DriveParameter014);
                    }
                    tempbyte = DriveParameter014.Value.ToString("x4").ToCharArray();
                    // Only the first hex digit changes. Starting from 0, Normal gives 0x1000
                    // (4096) and Reverse gives 0x3000 (12288).
                    tempbyte[0] = projectData.AxisData.ExternalEncoder.EncoderDirection == MotorDirections.Normal ? '1' : '3';
                    DriveParameter014.Value = Int32.Parse(new string(tempbyte), System.Globalization.NumberStyles.HexNumber);
                }
                else
                {
                    IDriveParameter DriveParameter014 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 14);

                    if (DriveParameter014 == null)
                    {
                        DriveParameter014 = new DriveParameter(14, 0, DriveParameterTypes.DriveSetting);
                        projectData.Drive.DriveParameters.Add(DriveParameter014);
                    }
                    tempbyte = DriveParameter014.Value.ToString("x4").ToCharArray();
                    // Disabling clears the first digit and keeps the rest.
                    tempbyte[0] = '0';
                    DriveParameter014.Value = Int32.Parse(new string(tempbyte), System.Globalization.NumberStyles.HexNumber);
                }
            }
            #endregion X014

            #region X368
            IDriveParameter DriveParameter368 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 368);
            if (DriveParameter368 == null)
            {
                DriveParameter368 = new DriveParameter(368, 0, DriveParameterTypes.DriveSetting);
                projectData.Drive.DriveParameters.Add(DriveParameter368);
            }
            int loadLevel = (int)projectData.AxisData.Options.TuningSettings.LoadLevel;
            int rigidityLevel = (int)projectData.AxisData.Options.TuningSettings.TuninglessRigidityLevel;
            string tuninglessMode = projectData.AxisData.Options.TuningSettings.UseTuninglessMode ? "1" : "0";
            // The digits are joined and then parsed as hex. Load 1, rigidity 4 and tuningless on
            // give "1401", and 0x1401 is 5121. The third digit is always written as 0.
            string hexDigits =loadLevel + "" + rigidityLevel + "" + "0"  + "" + tuninglessMode;
            DriveParameter368.Value = Convert.ToInt32(hexDigits, 16);
            #endregion X368

            #region X517
            // Parameters 517, 1026, 1027 and 1039 are written only for rotary axes.
            if (projectData.AxisData.ConfigFlag.MotionType == LoadTypes.Rotary)
            {
                IDriveParameter DriveParameter517 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 517);
                if (DriveParameter517 == null)
                {
                    DriveParameter517 = new DriveParameter(517, 0, DriveParameterTypes.DriveSetting);
                    projectData.Drive.DriveParameters.Add(DriveParameter517);
                }
                if (projectData.AxisData.ConfigFlag.ControllerType == ControllerTypes.Sigma5)
                {
                    DriveParameter517.Value = projectData.AxisData.Options.EncoderSettings.UseAbsoluteEncoderData ? projectData.AxisData.Options.EncoderSettings.MultiTurnLimitSetting : 0;
                }
                if (projectData.AxisData.ConfigFlag.ControllerType == ControllerTypes.Sigma7)
                {
                    DriveParameter517.Value = projectData.AxisData.Options.EncoderSettings.MultiTurnLimitSetting;
                }

                IDriveParameter DriveParameter1026 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1026);
                if (DriveParameter1026 == null)
                {
                    DriveParameter1026 = new DriveParameter(1026, 300, DriveParameterTypes.DriveSetting);
                    projectData.Drive.DriveParameters.Add(DriveParameter1026);
                }
                // 800 is written when limits are off, and ParseDriveParameters reads that back as
                // not in use.
                DriveParameter1026.Value = projectData.AxisData.Options.Limits.UseTorqueLimits ? (int)projectData.AxisData.Options.Limits.ForwardTorqueLimit : 800;

                IDriveParameter DriveParameter1027 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1027);
                if (DriveParameter1027 == null)
                {
                    DriveParameter1027 = new DriveParameter(1027, 300, DriveParameterTypes.DriveSetting);
                    projectData.Drive.DriveParameters.Add(DriveParameter1027);
                }
                DriveParameter1027.Value = projectData.AxisData.Options.Limits.UseTorqueLimits ? (int)projectData.AxisData.Options.Limits.ReverseTorqueLimit : 800;

                IDriveParameter DriveParameter1039 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1039);
                if (DriveParameter1039 == null)
                {
                    // Parameter 1039 is only created when missing, with 5000 for the High
                    // specification and 4000 otherwise. An existing value is kept.
                    if (this.HardwareConfiguration.Specification == SpecificationTypes.High)
                    {
                        DriveParameter1039 = new DriveParameter(1039, 5000, DriveParameterTypes.DriveSetting);
                    }
                    else
                    {
                        DriveParameter1039 = new DriveParameter(1039, 4000, DriveParameterTypes.DriveSetting);
                    }
                    projectData.Drive.DriveParameters.Add(DriveParameter1039);
                }
            }
            #endregion X517

            #region X128 642 1155 1156
            if (projectData.AxisData.ConfigFlag.MotionType == LoadTypes.Linear)
            {

                IDriveParameter DriveParameter128 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 128);
                if (DriveParameter128 == null)
                {
                    DriveParameter128 = new DriveParameter(128, 0, DriveParameterTypes.DriveSetting);
                    projectData.Drive.DriveParameters.Add(DriveParameter128);
                }

                // Bit 0 of the BitArray becomes the least significant bit of the int. Halls off
                // with Reverse gives 0x11 (17).
                BitArray halls = new BitArray(32);
                halls[0] = !projectData.AxisData.Options.EncoderSettings.HallSensorsEnabled;
                halls[4] = projectData.AxisData.Options.EncoderSettings.LinearScaleDirection == MotorDirections.Reverse ? true : false;
                int[] array = new int[1];
                halls.CopyTo(array, 0);
                DriveParameter128.Value = array[0];

                IDriveParameter DriveParameter642 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 642);
                if (DriveParameter642 == null)
                {
                    DriveParameter642 = new DriveParameter(642, 20, DriveParameterTypes.PulseRatio);
                    projectData.Drive.DriveParameters.Add(DriveParameter642);
                }
                // The pitch is cast to int before it is scaled to hundredths, so any fraction is
                // dropped.
                DriveParameter642.Value = (int)projectData.AxisData.Units.LoadSettings.LinearScalePitch * 100;

                IDriveParameter DriveParameter1155 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1155);
                if (DriveParameter1155 == null)
                {
                    DriveParameter1155 = new DriveParameter(1155, 300, DriveParameterTypes.DriveSetting);
                    projectData.Drive.DriveParameters.Add(DriveParameter1155);
                }
                DriveParameter1155.Value = projectData.AxisData.Options.Limits.UseForceLimits ? (int)projectData.AxisData.Options.Limits.ForwardForceLimit : 800;

                IDriveParameter DriveParameter1156 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1156);
                if (DriveParameter1156 == null)
                {
                    DriveParameter1156 = new DriveParameter(1156, 300, DriveParameterTypes.DriveSetting);
                    projectData.Drive.DriveParameters.Add(DriveParameter1156);
                }
                DriveParameter1156.Value = projectData.AxisData.Options.Limits.UseForceLimits ? (int)projectData.AxisData.Options.Limits.ReverseForceLimit : 800;
            }
            #endregion X128 642 1155 1156

            #region X1286 X1295 X1312 X1314 X1316 X1318 X1320 X1536 X1539
            IDriveParameter DriveParameter1286 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1286);
            if (DriveParameter1286 == null)
            {
                DriveParameter1286 = new DriveParameter(1286, 1, DriveParameterTypes.DriveSetting);
                projectData.Drive.DriveParameters.Add(DriveParameter1286);
            }
            // Dividing by 10 is the inverse of the parse, which multiplies by 10.
            DriveParameter1286.Value = projectData.AxisData.Options.EncoderSettings.BrakeDelaySetting / 10;

            IDriveParameter DriveParameter1290 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1290);
            if (DriveParameter1290 == null)
            {
                DriveParameter1290 = new DriveParameter(1290, 0x8881, DriveParameterTypes.DriveSetting);
                projectData.Drive.DriveParameters.Add(DriveParameter1290);
            }
            // Both 1290 and 1291 follow UseHardwareOverTravels, but only 1290 is read back.
            DriveParameter1290.Value = projectData.AxisData.Options.Limits.UseHardwareOverTravels ? 0x1881 : 0x8881;

            IDriveParameter DriveParameter1291 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1291);
            if (DriveParameter1291 == null)
            {
                DriveParameter1291 = new DriveParameter(1291, 0x8888, DriveParameterTypes.DriveSetting);
                projectData.Drive.DriveParameters.Add(DriveParameter1291);
            }
            DriveParameter1291.Value = projectData.AxisData.Options.Limits.UseHardwareOverTravels ? 0x8882 : 0x8888;

            IDriveParameter DriveParameter1295 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1295);
            if (DriveParameter1295 == null)
            {
                DriveParameter1295 = new DriveParameter(1295, 0, DriveParameterTypes.DriveSetting);
                projectData.Drive.DriveParameters.Add(DriveParameter1295);
            }
            DriveParameter1295.Value = projectData.AxisData.Options.EncoderSettings.MotorBrakeEnabled ? 0x100 : 0x000;

            //int
            IDriveParameter DriveParameter1312 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1312);
            if (DriveParameter1312 == null)
            {
                // 5242880 is 5 × 1048576, five motor revolutions at the default resolution.
                DriveParameter1312 = new DriveParameter(1312, 5242880, DriveParameterTypes.PulseRatio);
                projectData.Drive.DriveParameters.Add(DriveParameter1312);
            }
            //So that we are not dependent on Linear/Rotary and Sigma5/Sigma7, use the Engineering Units.

            double temp = 0;

            // A check that is off, or a limit of 0.01 or less, writes 1073741823, which parses
            // back as disabled.
            if (projectData.AxisData.Options.Limits.CheckForPositionError && projectData.AxisData.Options.Limits.MaximumPositionError > .01)
            {

                if (projectData.AxisData.ConfigFlag.MotionType == LoadTypes.Rotary)
                {
                    // This is the inverse of the parse: 1800 / 360 × 1/1 × 1048576 = 5242880.
                    temp = ((projectData.AxisData.Options.Limits.MaximumPositionError / projectData.AxisData.Units.LoadSettings.FeedConstant)
                    * projectData.AxisData.Units.TransmissionSettings.InputRevs / projectData.AxisData.Units.TransmissionSettings.OutputRevs)* MotorEncoderResolution;
                }
                else
                {
                    temp = ((((projectData.AxisData.Options.Limits.MaximumPositionError / projectData.AxisData.Units.LoadSettings.FeedConstant)
                        * 1000) / projectData.AxisData.Units.LoadSettings.LinearScalePitch) * (int)projectData.AxisData.Options.EncoderSettings.SerialResolution);
                }
            }
            else
            {
                temp = 1073741823.0;
            }

            // The value is clamped to 1..1073741823, and the cast to int drops the fraction.
            if (temp > 1073741823.0)
            {
                DriveParameter1312.Value = 1073741823;
            }
            else if (temp < 1)
            {
                DriveParameter1312.Value = 1;
            }
            else
            {
                DriveParameter1312.Value = (int)temp;
            }

            //int
            IDriveParameter DriveParameter1314 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1314);
            if (DriveParameter1314 == null)
            {
                DriveParameter1314 = new DriveParameter(1314, 0, DriveParameterTypes.PulseRatio);
                projectData.Drive.DriveParameters.Add(DriveParameter1314);
            }
            // A window below 0.000001 writes 0.
            if (projectData.AxisData.Options.Limits.PositionCompletionWindow < .000001)
            {
                temp = 0;
            }
            else
            {
                if (projectData.AxisData.ConfigFlag.MotionType == LoadTypes.Rotary)
                {
                    temp = ((projectData.AxisData.Options.Limits.PositionCompletionWindow / projectData.AxisData.Units.LoadSettings.FeedConstant)
                    * projectData.AxisData.Units.TransmissionSettings.InputRevs / projectData.AxisData.Units.TransmissionSettings.OutputRevs) * MotorEncoderResolution;
                }
                else
                {
                    temp = ((((projectData.AxisData.Options.Limits.PositionCompletionWindow / projectData.AxisData.Units.LoadSettings.FeedConstant)
                        * 1000) / projectData.AxisData.Units.LoadSettings.LinearScalePitch) * (int)projectData.AxisData.Options.EncoderSettings.SerialResolution);
                }
            }

            if (temp > 1073741824.0)
            {
                DriveParameter1314.Value = 1073741824;
            }
            else if (temp < 0)
            {
                DriveParameter1314.Value = 0;
            }
            else
            {
                DriveParameter1314.Value = (int)temp;
            }

            //Convert to tenths of Watts.
            IDriveParameter DriveParameter1536 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1536);
            if (DriveParameter1536 == null)
            {
                DriveParameter1536 = new DriveParameter(1536, 0, DriveParameterTypes.DriveSetting);
                projectData.Drive.DriveParameters.Add(DriveParameter1536);
            }
            // The value is written in tens of watts and truncated, so 125 W writes 12, which reads
            // back as 120 W. Anything below 10 W writes 0.
            DriveParameter1536.Value = projectData.AxisData.Options.PermissableRegenWattage >= 10 ? (int)(projectData.AxisData.Options.PermissableRegenWattage / 10) : 0;

            if (projectData.AxisData.ConfigFlag.ControllerType == ControllerTypes.Sigma7)
            {
                IDriveParameter DriveParameter1539 = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == 1539);
                if (DriveParameter1539 == null)
                {
                    DriveParameter1539 = new DriveParameter(1539, 0, DriveParameterTypes.DriveSetting);
                    projectData.Drive.DriveParameters.Add(DriveParameter1539);
                }
                // The value is written in hundredths, so 25.5 writes 2550. The test casts to int
                // first, so a resistance below 1 writes 0.
                DriveParameter1539.Value = (int)projectData.AxisData.Options.RegenResistance > 0 ? (int)(projectData.AxisData.Options.RegenResistance * 100) : 0;
            }
            #endregion X1286 X1295 X1312 X1314 X1320 X1536 X1539
        }

        /// <summary>
        /// This method is used to start the read and heartbeat threads.
        /// </summary>
        protected void StartReading()
        {
            // Locking on the stop events keeps start and stop calls from different threads from
            // racing on the thread fields.
            lock (ReadStop)
            {
                // A thread is created only when the field is null, so repeated calls do nothing.
                // After StopReadLoopOnly only the read thread is started again.
                if (ReadThread == null)
                {
                    // The event is reset first; otherwise the Set left by the last stop would end
                    // the new loop on its first wait.
                    ReadStop.Reset();
                    ReadThread = new Thread(ReadLoop);
                    ReadThread.SetApartmentState(ApartmentState.STA);
                    ReadThread.Start();
                }
            }

            lock (HeartbeatStop)
            {
                if (HeartbeatThread == null)
                {
                    HeartbeatStop.Reset();
                    HeartbeatThread = new Thread(HeartbeatLoop);
                    HeartbeatThread.SetApartmentState(ApartmentState.STA);
                    HeartbeatThread.Start();
                }
            }
        }

        /// <summary>
        /// This method is the heartbeat thread loop.
        /// </summary>
        protected void HeartbeatLoop()
        {
            // This runs about every 250 ms until HeartbeatStop is set. A lost connection calls
            // Disconnect from this thread.
            while (!HeartbeatStop.WaitOne(250))
            {
                SetHeartbeatCommand();
                if (!IndexerCommunicationDriver.CheckConnection())
                {
                    Disconnect();
                }
            }
        }

        /// <summary>
        /// This method is the read thread loop.
        /// </summary>
        protected void ReadLoop()
        {
            readThreadStopwatch.Start();
            // The firmware version and the alarm reference are read once per thread start, before
            // polling begins. GetIndexerAlarms resolves descriptions from TsAlarmReference, so the
            // reference must be loaded first.
            ControllerFirmwareVersion = IndexerCommunicationDriver.GetIndexerVersion();

            //Only needs to be read once as an Async Error
            GetIndexerAlarmReference();

            // Passes are 10 ms apart. When CheckConnection fails the pass is skipped but the
            // stopwatch keeps running, so the next ReadLoopTime includes the skipped time.
            while (!ReadStop.WaitOne(10))
            {
                if (IndexerCommunicationDriver.CheckConnection())
                {
                    PortAIpAddress = IndexerCommunicationDriver.GetIpSettings(IpSettingTypes.IpAddress, IpSettingPorts.PortA);
                    PortASubnetMask = IndexerCommunicationDriver.GetIpSettings(IpSettingTypes.SubnetMask, IpSettingPorts.PortA);
                    PortBIpAddress = IndexerCommunicationDriver.GetIpSettings(IpSettingTypes.IpAddress, IpSettingPorts.PortB);
                    PortBSubnetMask = IndexerCommunicationDriver.GetIpSettings(IpSettingTypes.SubnetMask, IpSettingPorts.PortB);
                    DefaultGateway = IndexerCommunicationDriver.GetIpSettings(IpSettingTypes.DefaultGateway, IpSettingPorts.Gateway);
                    // Each of these two calls reads CurrentConfiguration.txt from the unit again
                    // on every pass.
                    CurrentIndexerConfiguration = ReadCurrentConfigurationFile();
                    CurrentCommType = ReadCurrentCommType();
                    IndexerCommunicationDriver.GetAxisData(ServoAxisData);
                    // These tag values come from the previous pass, because ReadWriteAllTags runs
                    // further down. The first pass after a restart sees whatever the tags held
                    // before.
                    ServoAxisData.CapturedPosition = (double)IndexerTags.FirstOrDefault(t => t.Id == Tags.LatchedPos).ReadValue;
                    ServoAxisData.CommandedPosition = (double)IndexerTags.FirstOrDefault(t => t.Id == Tags.CommandedPos).ReadValue;
                    ServoAxisData.Position = (double)IndexerTags.FirstOrDefault(t => t.Id == Tags.ActualPos).ReadValue;
                    IndexerCommunicationDriver.GetAxisData(ExternalEncoderAxisData);
                    ReadWriteAllTags();
                    foreach (IFlag flag in IndexerFlags)
                    {
                        IndexerCommunicationDriver.ReadFlag(flag, IndexerTags);
                    }
                    // Alarms are refreshed before IsAlarmActive and GetServoStatus, since both
                    // read TsActiveAlarms.Count.
                    GetIndexerAlarms(TsActiveAlarms, AlarmTypes.Active);
                    GetIndexerAlarms(TsAlarmHistory, AlarmTypes.History);
                    IsAlarmActive = this.TsActiveAlarms.Count > 0;
                    ServoStatus = GetServoStatus();
                    IsServoReady = ServoStatus == ServoStatuses.IdleOrRunning;
                    IsSequenceRunning = (bool)IndexerTags.FirstOrDefault(t => t.Id == Tags.IsSequenceRunning).ReadValue;
                    IsSequencePaused = (bool)IndexerTags.FirstOrDefault(t => t.Id == Tags.SeqIsPaused).ReadValue;
                    IsNegOvertravel = (bool)IndexerTags.FirstOrDefault(t => t.Id == Tags.NegHardwareOverTravel).ReadValue;
                    IsPosOvertravel = (bool)IndexerTags.FirstOrDefault(t => t.Id == Tags.PosHardwareOverTravel).ReadValue;
                    IsMainPowerOn = (bool)IndexerTags.FirstOrDefault(t => t.Id == Tags.IsMainPowerOn).ReadValue;
                    IsHardwareBaseBlockOn = (bool)IndexerTags.FirstOrDefault(t => t.Id == Tags.IsHardWareBaseBlock).ReadValue;
                    IsMotorBrakeOn = (bool)IndexerTags.FirstOrDefault(t => t.Id == Tags.IsMotorBrake).ReadValue;
                    IsHomed = (bool)IndexerTags.FirstOrDefault(t => t.Id == Tags.AxisHasBeenHomed).ReadValue;
                    SequenceStepState = GetSequenceStepState();
                    // This is the time since the last restart, including the 10 ms wait.
                    ReadLoopTime = readThreadStopwatch.ElapsedMilliseconds;
                    readThreadStopwatch.Restart();
                }
            }
        }

        /// <summary>
        /// This method is used to stop the read and heartbeat threads.
        /// </summary>
        protected void StopReading()
        {
            lock (ReadStop)
            {
                if (ReadThread != null)
                {
                    readThreadStopwatch.Stop();
                    ReadStop.Set();
                    // StopReading waits at most 2 s for the read thread and 500 ms for the
                    // heartbeat thread. The field is cleared either way.
                    ReadThread.Join(2000);
                    ReadThread = null;
                }
            }

            lock (HeartbeatStop)
            {
                if (HeartbeatThread != null)
                {
                    HeartbeatStop.Set();
                    HeartbeatThread.Join(500);
                    HeartbeatThread = null;
                }
            }
            // Every full stop clears the status flags, the flags and the alarms. Tag values are
            // reset only when the status is Disconnected or Disconnecting.
            ResetAllProperties();
        }

        /// <summary>
        /// This method is used to stop the read thread only.
        /// </summary>
        protected void StopReadLoopOnly()
        {
            lock (ReadStop)
            {
                if (ReadThread != null)
                {
                    // The heartbeat keeps running and no property is reset, so status values stay
                    // as they were during a send.
                    readThreadStopwatch.Stop();
                    ReadStop.Set();
                    ReadThread.Join(2000);
                    ReadThread = null;
                }
            }
        }

        /// <summary>
        /// This method is used to reset all properties once connection is lost.
        /// </summary>
        private void ResetAllProperties()
        {
            // The IP settings, configuration strings, HardwareConfiguration and
            // MotorEncoderResolution are left as they are. Disconnect and Reboot clear
            // ConnectedIpAddress themselves.
            ServoStatus = ServoStatuses.NotConnected;
            ControllerFirmwareVersion = string.Empty;
            HardwareVersion = string.Empty;
            MacAddress = string.Empty;
            SequenceStepState = SequenceStepStates.None;
            ServoAxisData = new AxisStatusData(AxisTypes.Servo);
            ExternalEncoderAxisData = new AxisStatusData(AxisTypes.ExternalEncoder);
            IsAlarmActive = false;
            IsServoReady = false;
            IsSequenceRunning = false;
            IsSequencePaused = false;
            IsSequenceCanceled = false;
            IsMainPowerOn = false;
            IsNegOvertravel = false;
            IsPosOvertravel = false;
            IsHomed = false;
            IsHardwareBaseBlockOn = false;
            IsMotorBrakeOn = false;
            // A stop made while still connected, such as around a file read or an archive restore,
            // keeps the tag values. Tags are reset only on disconnect.
            if (this.ConnectionStatus == ConnectionStatuses.Disconnected || this.ConnectionStatus == ConnectionStatuses.Disconnecting)
            {
                foreach (ITag tag in IndexerTags)
                {
                    tag.ResetValues();
                }
            }

            foreach (IFlag flag in IndexerFlags)
            {
                flag.State = StepInfo.FlagStates.Off;
            }

            // The alarm reference is emptied too; ReadLoop loads it again when it next starts. If
            // ThreadSafeClear throws TaskCanceledException, the fallback clears the collections
            // directly.
            try
            {
                this.TsActiveAlarms.ThreadSafeClear();
                this.TsAlarmHistory.ThreadSafeClear();
                this.TsAlarmReference.ThreadSafeClear();
            }
            catch (System.Threading.Tasks.TaskCanceledException ex)
            {
                this.TsActiveAlarms.Clear();
                this.TsAlarmHistory.Clear();
                this.TsAlarmReference.Clear();
                EventLog.LogWarn("Exception occurred in threadsafe observable collection, attempting to clear: {0}", ex);
            }
        }

        /// <summary>
        /// This method is used to read and write all tags on the indexer.
        /// </summary>
        private void ReadWriteAllTags()
        {
            foreach (ITag tag in IndexerTags)
            {
                // Pending writes go out before the read, so the same pass reads back after
                // writing. WriteValueUpdated is cleared here only when the driver reports the
                // write succeeded.
                if (tag.WriteValueUpdated)
                {
                    if (IndexerCommunicationDriver.WriteTag(tag))
                    {
                        tag.WriteValueUpdated = false;
                    }
                }
                IndexerCommunicationDriver.ReadTag(tag);

                // After the read, WriteValue follows ReadValue whenever they differ and is no
                // longer marked pending. A command therefore has to be set again before each pass
                // to stay asserted, which is why SendSequenceTable sets its flag inside the loop.
                if (tag.WriteValue == null || tag.WriteValue != tag.ReadValue)
                {
                    tag.WriteValue = tag.ReadValue;
                    tag.WriteValueUpdated = false;
                }

                // A momentary command gets WriteValue false once the unit reads it back as true.
                if (tag.IsMomentaryCmd && (bool)tag.ReadValue)
                {
                    tag.WriteValue = false;
                }
            }

            ITag isConnectControl = IndexerTags.FirstOrDefault(t => t.Id == Tags.IsConnectControl);
            ITag positionTrackingCmd = IndexerTags.FirstOrDefault(t => t.Id == Tags.PosTrackCmd);
            ITag srvOffCmd = IndexerTags.FirstOrDefault(t => t.Id == Tags.SrvOffCmd);
            ITag srvOnCmd = IndexerTags.FirstOrDefault(t => t.Id == Tags.ServoOnCmd);

            // The interlocks apply only when all four tags exist. ServoStatus here is the value
            // from the previous pass, because ReadLoop computes it after this call.
            if (isConnectControl != null && positionTrackingCmd != null && srvOffCmd != null && srvOnCmd != null)
            {
                //The servo on command is turned off when connect control is off or an alarm is active
                if (!(bool)isConnectControl.ReadValue || this.ServoStatus == ServoStatuses.Alarm)
                {
                    srvOnCmd.WriteValue = false;
                }

                //While the servo on command is off, position tracking and servo off commands are turned off
                if (!(bool)srvOnCmd.ReadValue)
                {
                    positionTrackingCmd.WriteValue = false;
                    srvOffCmd.WriteValue = false;
                }
            }
        }

        /// <summary>
        /// This method is used to set prgram halt.
        /// </summary>
        /// <param name="haltProgram">The program halt selection.</param>
        private bool SetProgramHalt(bool haltProgram)
        {
            ITag isProgramHalt = IndexerTags.FirstOrDefault(t => t.Id == Tags.ProgramHalt);
            if (isProgramHalt != null)
            {
                isProgramHalt.WriteValue = haltProgram;
                if (IndexerCommunicationDriver.WriteTag(isProgramHalt))
                {
                    isProgramHalt.WriteValueUpdated = false;
                }
                else
                {
                    return false;
                }
                IndexerCommunicationDriver.ReadTag(isProgramHalt);

                // Returns true only when the write succeeded and the read-back equals the
                // requested state. A missing tag or a failed write gives false.
                return (bool)isProgramHalt.ReadValue == haltProgram;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// This method is used to set the heartbeat command writes back and forth.
        /// </summary>
        private void SetHeartbeatCommand()
        {
            ITag heartbeat = IndexerTags.FirstOrDefault(t => t.Id == Tags.HeartbeatStatus);
            ITag heartbeatCmd = IndexerTags.FirstOrDefault(t => t.Id == Tags.HeartbeatCommand);

            if (heartbeat != null && heartbeatCmd != null)
            {
                // The unit's heartbeat bit is copied into the command tag on each call. Nothing is
                // written while the heartbeat has no read value, and WriteValueUpdated stays true
                // when the write fails.
                IndexerCommunicationDriver.ReadTag(heartbeat);

                if (heartbeat.ReadValue != null)
                {
                    if ((bool)heartbeat.ReadValue)
                    {
                        heartbeatCmd.WriteValue = true;
                        heartbeatCmd.WriteValueUpdated = true;
                    }
                    else
                    {
                        heartbeatCmd.WriteValue = false;
                        heartbeatCmd.WriteValueUpdated = true;
                    }

                    if (IndexerCommunicationDriver.WriteTag(heartbeatCmd))
                    {
                        heartbeatCmd.WriteValueUpdated = false;
                    }
                }
            }
        }

        /// <summary>
        /// This method is used to get the indexer alarms.
        /// </summary>
        /// <param name="alarmCollection">This is the desired alarm collection to be updated.</param>
        /// <param name="alarmType">This is the alarm type that is desired to be read.</param>
        private void GetIndexerAlarms(ThreadSafeObservableCollection<IIndexerAlarm> alarmCollection, AlarmTypes alarmType)
        {
            IIndexerAlarm[] indexerAlarms;
            bool updateAlarms = false;

            switch (alarmType)
            {
                case AlarmTypes.Active:
                    indexerAlarms = IndexerCommunicationDriver.GetActiveIndexerAlarms();
                    // The active list is rebuilt when the number of alarms or their codes change.
                    if (indexerAlarms.Count() != alarmCollection.Count || !indexerAlarms.Select(a => a.AlarmCode).SequenceEqual(alarmCollection.Select(a => a.AlarmCode)))
                    {
                        updateAlarms = true;
                    }
                    break;
                case AlarmTypes.History:
                    indexerAlarms = IndexerCommunicationDriver.GetIndexerAlarmHistory();
                    if (indexerAlarms.Count() != alarmCollection.Count)
                    {
                        updateAlarms = true;
                    }

                    // History is also rebuilt when the first entries' timestamps differ, which
                    // catches a change while the length stays the same.
                    if (indexerAlarms.Any() && alarmCollection.Any() && indexerAlarms[0].Timestamp != alarmCollection[0].Timestamp)
                    {
                        updateAlarms = true;
                    }
                    break;
                default:
                    // Any other alarm type leaves the collection untouched.
                    return;
            }

            if (updateAlarms)
            {
                // The list is rebuilt by clearing and then adding, and each alarm's description is
                // resolved from TsAlarmReference.
                alarmCollection.ThreadSafeClear();
                foreach (IIndexerAlarm indexerAlarm in indexerAlarms)
                {
                    indexerAlarm.SetDescription(TsAlarmReference);
                    alarmCollection.ThreadSafeAdd(indexerAlarm);
                }
            }
        }

        /// <summary>
        /// This method is used to get the alarm reference topics.
        /// </summary>
        private void GetIndexerAlarmReference()
        {
            TsAlarmReference.ThreadSafeClear();
            List<IIndexerAlarmReference> indexerAlarmReference = IndexerCommunicationDriver.GetIndexerAlarmReference(ConnectedIpAddress);
            // A null list from the driver leaves the reference empty.
            if (indexerAlarmReference != null)
            {
                foreach (IIndexerAlarmReference alarm in indexerAlarmReference)
                {
                    TsAlarmReference.ThreadSafeAdd(alarm);
                }
            }
        }
        /// <summary>
        /// This method is used to get the servo status.
        /// </summary>
        /// <returns>Returns the servo status.</returns>
        private ServoStatuses GetServoStatus()
        {
            ITag isHardWareBaseBlock = IndexerTags.FirstOrDefault(t => t.Id == Tags.IsHardWareBaseBlock);
            if (isHardWareBaseBlock != null)
            {
                // The order is hardware base block first, then any active alarm, then servo on.
                // Everything else reports NotConnected.
                if ((bool)isHardWareBaseBlock.ReadValue)
                {
                    return ServoStatuses.HardwareBaseBlock;
                }
            }

            if (this.TsActiveAlarms.Count > 0)
            {
                return ServoStatuses.Alarm;
            }

            ITag isServoOn = IndexerTags.FirstOrDefault(t => t.Id == Tags.IsServoOn);
            if (isServoOn != null)
            {
                if ((bool)isServoOn.ReadValue)
                {
                    return ServoStatuses.IdleOrRunning;
                }
            }

            return ServoStatuses.NotConnected;
        }

        /// <summary>
        /// This method gets the sequence step state of the engine.
        /// </summary>
        /// <returns>This is the sequence step state.</returns>
        private SequenceStepStates GetSequenceStepState()
        {
            SequenceStepStates sequenceStepState = SequenceStepStates.None;

            ITag rsv0 = IndexerTags.FirstOrDefault(t => t.Id == Tags.RSV0);
            ITag writeBackStepNo1 = IndexerTags.FirstOrDefault(t => t.Id == Tags.WriteBackStepNo1);
            ITag busyStepNo1 = IndexerTags.FirstOrDefault(t => t.Id == Tags.BusyStepNo1);
            if (rsv0 != null && writeBackStepNo1 != null && busyStepNo1 != null && rsv0.ReadValue != null && writeBackStepNo1.ReadValue != null && busyStepNo1.ReadValue != null)
            {
                // The tags are RSV0, WriteBackStepNo1 and BusyStepNo1. All off gives Complete,
                // only RSV0 gives Running, only WriteBackStepNo1 gives Stopped, and only
                // BusyStepNo1 gives Paused. The tests exclude each other. Any other combination,
                // or a missing or unread tag, leaves None.
                if (!((bool)rsv0.ReadValue || (bool)writeBackStepNo1.ReadValue || (bool)busyStepNo1.ReadValue))
                {
                    sequenceStepState = SequenceStepStates.Complete;
                }
                if ((bool)rsv0.ReadValue && !((bool)writeBackStepNo1.ReadValue || (bool)busyStepNo1.ReadValue))
                {
                    sequenceStepState = SequenceStepStates.Running;
                }
                if (!(bool)rsv0.ReadValue && (bool)writeBackStepNo1.ReadValue && !(bool)busyStepNo1.ReadValue)
                {
                    sequenceStepState = SequenceStepStates.Stopped;
                }
                if (!((bool)rsv0.ReadValue || (bool)writeBackStepNo1.ReadValue) && (bool)busyStepNo1.ReadValue)
                {
                    sequenceStepState = SequenceStepStates.Paused;
                }
            }
            return sequenceStepState;
        }
        #endregion Private Methods

        #region Events
        /// <summary>
        /// This is an event indicating the sequence table has been downloaded.
        /// </summary>
        public event EventHandler<bool> SequenceTableDownloaded;

        /// <summary>
        /// This is an event indicating the controller needs to be rebooted after sending the seq table and timing out.
        /// </summary>
        public event EventHandler SequenceTableRebootRequired;
        #endregion Events
    }
}
