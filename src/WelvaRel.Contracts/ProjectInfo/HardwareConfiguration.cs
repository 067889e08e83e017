using WelvaRel.ProjectInfo.AxisInfo;

namespace WelvaRel.ProjectInfo
{
    /// <summary>
    /// What the driver found on the connected indexer, and whether it matches the open project.
    /// </summary>
    public class HardwareConfiguration
    {
        /// <summary>
        /// True for hardware that fits every project (the simulator).
        /// </summary>
        private readonly bool _MatchesAnyProject;

        /// <param name="matchesAnyProject">True for hardware that fits every project (the simulator);
        /// false for hardware not detected yet, which the driver then fills in.</param>
        public HardwareConfiguration(bool matchesAnyProject)
        {
            _MatchesAnyProject = matchesAnyProject;
            ConfigFound = matchesAnyProject;
            // The 20 bit motor encoder until the driver reads the motor's resolution.
            EncoderResolution = (int)SerialResolutionTypes.Bits20;
        }

        public ControllerTypes Controller { get; set; }
        public CommunicationTypes Communication { get; set; }
        public LoadTypes Motion { get; set; }
        /// <summary>Rated voltage of the drive: 100, 200 or 400.</summary>
        public int Voltage { get; set; }
        public bool ControllerMatch { get; set; }
        public bool CommunicationMatch { get; set; }
        public bool MotionMatch { get; set; }
        /// <summary>The drive serves every communication type, so the project's always matches.</summary>
        public bool CommunicationAgnostic { get; set; }
        /// <summary>Rated power of the drive in watts.</summary>
        public int DrivePower { get; set; }
        public SpecificationTypes Specification { get; set; }
        /// <summary>Motor encoder counts per revolution.</summary>
        public int EncoderResolution { get; set; }
        /// <summary>The driver recognised the controller and the motor.</summary>
        public bool ConfigFound { get; set; }
        /// <summary>A recognised product, which a project can be reconfigured to.</summary>
        public bool ProductCompatible { get { return ConfigFound; } }

        /// <summary>
        /// Compares the detected controller, communication and motion with the project's, sets
        /// the match flags and returns true when all three match.
        /// </summary>
        public bool CheckHardwareConfiguration(IConfigFlag configFlag, IDriveInfo driveInfo)
        {
            ControllerMatch = _MatchesAnyProject || Controller == configFlag.ControllerType;
            CommunicationMatch = _MatchesAnyProject || CommunicationAgnostic || Communication == configFlag.CommunicationType;
            MotionMatch = _MatchesAnyProject || Motion == configFlag.MotionType;
            return ControllerMatch && CommunicationMatch && MotionMatch;
        }
    }
}
