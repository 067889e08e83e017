using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GaltaLix.Mef;
using WelvaRel.IndexerCommunication;
using WelvaRel.Modules.IndexerCommunication.Engine;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;
using WelvaRel.ProjectInfo.StepInfo;
using Xunit;
using FileManagementEngineInfo = WelvaRel.Info.FileManagement.IEngineInfo;
using IndexerEngineInfo = WelvaRel.Info.IndexerCommunication.IEngineInfo;
using SimulatorDriver = WelvaRel.Modules.IndexerCommunication.Drivers.Simulator.Driver.Driver;

namespace WelvaRel.Tests
{
    /// <summary>
    /// The simulator driver, reporting the hardware the test sets and recording the calls that
    /// the simulator itself answers without trace.
    /// </summary>
    public class RecordingSimulatorDriver : SimulatorDriver, IDriver
    {
        public static HardwareConfiguration Hardware = new HardwareConfiguration(true);
        public static readonly List<string> Calls = new List<string>();

        public new HardwareConfiguration CheckProductType(string ipAddress) { return Hardware; }
        public new bool SetIpSettings(IpSettingTypes ipType, IpSettingPorts ipPort, string ipAddress) { Calls.Add($"SetIpSettings {ipType} {ipPort} {ipAddress}"); return true; }
        public new bool ResetActiveIndexerAlarms() { Calls.Add("ResetActiveIndexerAlarms"); return true; }
        public new bool ResetIndexerAlarmHistory(string ipAddress) { Calls.Add("ResetIndexerAlarmHistory " + ipAddress); return true; }
        public new void Reboot() { Calls.Add("Reboot"); }
    }

    public class IndexerEngineTests : IDisposable
    {
        private readonly string _Directory = Path.Combine(Path.GetTempPath(), "IndexerEngineTests_" + Guid.NewGuid().ToString("N"));
        private readonly FileManagementEngineInfo _FileManagement =
            new CompositionContainer(new AssemblyCatalog(typeof(WelvaRel.Modules.FileManagement.Engine.IEngine).Assembly)).GetExportedValue<FileManagementEngineInfo>();
        private Engine _Engine;

        public IndexerEngineTests()
        {
            RecordingSimulatorDriver.Hardware = new HardwareConfiguration(true);
            RecordingSimulatorDriver.Calls.Clear();
        }

        public void Dispose()
        {
            if (_Engine != null && _Engine.ConnectionStatus != ConnectionStatuses.Disconnected)
                _Engine.Disconnect();
            if (Directory.Exists(_Directory))
                Directory.Delete(_Directory, true);
        }

        /// <summary>The engine's assembly and one driver, as the App composes them.</summary>
        private Engine ComposeEngine(ComposablePartCatalog driverCatalog)
        {
            var mef = new RenvarelMefService(new AssemblyCatalog(typeof(IEngine).Assembly), driverCatalog);
            var engineInfo = mef.Resolve<IndexerEngineInfo>();
            Assert.Same(engineInfo, mef.Resolve<IEngineProperties>());
            Assert.Same(engineInfo, mef.Resolve<ICommonEngine>());
            _Engine = (Engine)engineInfo;
            _Engine.Initialize();
            return _Engine;
        }

        private IProjectData NewProject()
        {
            var project = _FileManagement.NewProject(ControllerTypes.Sigma7, CommunicationTypes.EtherNetIp, LoadTypes.Rotary, VoltageTypes.Low_Voltage);
            Directory.CreateDirectory(_Directory);
            project.ProjectFile = Path.Combine(_Directory, "Line1.lwx");
            return project;
        }

        private static bool WaitFor(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow.AddSeconds(10);
            while (!condition())
            {
                if (DateTime.UtcNow > deadline)
                    return false;
                Thread.Sleep(20);
            }
            return true;
        }

        private static object ReadValue(Engine engine, Tags id)
        {
            return engine.IndexerTags.Single(t => t.Id == id).ReadValue;
        }

        [Fact]
        public void ConnectAndProductCheck_StartTheLoops_DisconnectStopsThemAndResetsTheTags()
        {
            var engine = ComposeEngine(new AssemblyCatalog(typeof(SimulatorDriver).Assembly));
            var project = NewProject();

            Assert.True(engine.Connect("127.0.0.1", project));
            Assert.Equal(ConnectionStatuses.Connected, engine.ConnectionStatus);
            Assert.True(engine.CheckProductType("127.0.0.1", project.AxisData.ConfigFlag, project.Drive));

            Assert.True(WaitFor(() => engine.ControllerFirmwareVersion == "1.2.3" && (double)ReadValue(engine, Tags.ActualPos) != 0
                && engine.ServoAxisData.Position != 0 && engine.IndexerFlags.Any(f => f.State == FlagStates.High)));
            Assert.Equal("192.168.1.1", engine.PortAIpAddress);
            Assert.Equal("255.255.255.0", engine.PortBSubnetMask);
            Assert.Equal("192.168.0.1", engine.DefaultGateway);

            engine.Disconnect();
            Assert.Equal(ConnectionStatuses.Disconnected, engine.ConnectionStatus);
            Thread.Sleep(100);
            Assert.Equal(string.Empty, engine.ControllerFirmwareVersion);
            Assert.Equal(0.0, ReadValue(engine, Tags.ActualPos));
            Assert.All(engine.IndexerTags.Where(t => t.Type == TagTypes.Boolean), t => Assert.Equal(false, t.ReadValue));
            Assert.All(engine.IndexerFlags, f => Assert.Equal(FlagStates.Off, f.State));
        }

        [Theory]
        [InlineData(ControllerTypes.Sigma5, LoadTypes.Rotary, true, false, true)]
        [InlineData(ControllerTypes.Sigma7, LoadTypes.Linear, true, true, false)]
        [InlineData(ControllerTypes.Sigma7, LoadTypes.Rotary, false, true, true)]
        public void ProductCheck_WrongOrUnknownHardware_FailsAndDisconnects(ControllerTypes controller, LoadTypes motion, bool configFound, bool controllerMatch, bool motionMatch)
        {
            var engine = ComposeEngine(new TypeCatalog(typeof(RecordingSimulatorDriver)));
            var project = NewProject();
            RecordingSimulatorDriver.Hardware = new HardwareConfiguration(false)
            {
                Controller = controller, Communication = CommunicationTypes.MechatrolinkIII, CommunicationAgnostic = true, Motion = motion, ConfigFound = configFound
            };

            Assert.True(engine.Connect("127.0.0.1", project));
            Assert.False(engine.CheckProductType("127.0.0.1", project.AxisData.ConfigFlag, project.Drive));

            Assert.Equal(ConnectionStatuses.Disconnected, engine.ConnectionStatus);
            Assert.Equal(string.Empty, engine.ConnectedIpAddress);
            Assert.Equal(controllerMatch, engine.HardwareConfiguration.ControllerMatch);
            Assert.Equal(motionMatch, engine.HardwareConfiguration.MotionMatch);
            Assert.True(engine.HardwareConfiguration.CommunicationMatch);
            Assert.Equal(configFound, engine.HardwareConfiguration.ProductCompatible);
        }

        [Fact]
        public void HardwareConfiguration_CommunicationMustMatchUnlessTheDriveServesAny()
        {
            var project = NewProject();
            var hardware = new HardwareConfiguration(false) { Controller = ControllerTypes.Sigma7, Motion = LoadTypes.Rotary, Communication = CommunicationTypes.MechatrolinkIII, ConfigFound = true };

            Assert.False(hardware.CheckHardwareConfiguration(project.AxisData.ConfigFlag, project.Drive));
            Assert.False(hardware.CommunicationMatch);
            hardware.Communication = CommunicationTypes.EtherNetIp;
            Assert.True(hardware.CheckHardwareConfiguration(project.AxisData.ConfigFlag, project.Drive));
        }

        [Fact]
        public void PingEthernetSettingsAlarmResetAndReboot_ReachTheDriverAndSetTheStatuses()
        {
            var engine = ComposeEngine(new TypeCatalog(typeof(RecordingSimulatorDriver)));
            var project = NewProject();
            Assert.True(engine.Connect("127.0.0.1", project));
            Assert.True(engine.CheckProductType("127.0.0.1", project.AxisData.ConfigFlag, project.Drive));

            var pingStatuses = new List<PingTestStatuses>();
            engine.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Engine.PingStatus)) pingStatuses.Add(engine.PingStatus); };
            engine.PingTest("127.0.0.1");
            Assert.Equal("InProgress,Pass,NotTested", string.Join(",", pingStatuses));

            engine.SetIpSettings(IpSettingTypes.SubnetMask, IpSettingPorts.PortB, "255.255.0.0");
            engine.ResetActiveAlarms();
            engine.ResetAlarmHistory();
            Assert.Equal(ConnectionStatuses.Connected, engine.ConnectionStatus);

            var reboot = Task.Run(() => engine.Reboot());
            Assert.True(WaitFor(() => engine.ConnectionStatus == ConnectionStatuses.Rebooting));
            Assert.True(reboot.Wait(40000));
            Assert.Equal(ConnectionStatuses.Disconnected, engine.ConnectionStatus);
            Assert.Equal(string.Empty, engine.ConnectedIpAddress);
            Assert.Equal("SetIpSettings SubnetMask PortB 255.255.0.0|ResetActiveIndexerAlarms|ResetIndexerAlarmHistory 127.0.0.1|Reboot",
                string.Join("|", RecordingSimulatorDriver.Calls));
        }

        [Theory]
        [InlineData(LoadTypes.ContinuousStops, EncoderPulseTrainTypes.Quadrature4, MotorDirections.Reverse)]
        [InlineData(LoadTypes.SoftLimits, EncoderPulseTrainTypes.PulseDirX2, MotorDirections.Normal)]
        [InlineData(LoadTypes.ContinuousStops, EncoderPulseTrainTypes.AddSubtractX1, MotorDirections.Reverse)]
        public void AxisXml_ReadBack_GivesTheAxisSettings(LoadTypes loadType, EncoderPulseTrainTypes pulseTrain, MotorDirections direction)
        {
            var project = NewProject();
            project.AxisData.Units.LoadType = loadType;
            project.AxisData.Units.LoadSettings.MachineCycle = 270;
            project.AxisData.Options.SCurveSettings.UseSCurveFilter = true;
            project.AxisData.Options.SCurveSettings.SCurveFilter = 4;
            var encoder = project.AxisData.ExternalEncoder;
            encoder.EnableExternalEncoder = true;
            encoder.PulseTrainType = pulseTrain;
            encoder.CountsPerRevolution = 1000;
            encoder.EncoderDirection = direction;
            encoder.LoadType = LoadTypes.ContinuousStops;
            encoder.Load.MachineCycle = 720;

            var copy = NewProject();
            Assert.True(new ReadFileFunctionality().ParseAxisXml(new SendFileFunctionality().GenerateAxisXml(project), copy));

            Assert.Equal(loadType, copy.AxisData.Units.LoadType);
            if (loadType == LoadTypes.ContinuousStops)
                Assert.Equal(270, copy.AxisData.Units.LoadSettings.MachineCycle);
            Assert.True(copy.AxisData.Options.SCurveSettings.UseSCurveFilter);
            Assert.Equal(4, copy.AxisData.Options.SCurveSettings.SCurveFilter);
            Assert.True(copy.AxisData.ExternalEncoder.EnableExternalEncoder);
            Assert.Equal(pulseTrain, copy.AxisData.ExternalEncoder.PulseTrainType);
            Assert.Equal(1000, copy.AxisData.ExternalEncoder.CountsPerRevolution);
            Assert.Equal(direction, copy.AxisData.ExternalEncoder.EncoderDirection);
            Assert.Equal(LoadTypes.ContinuousStops, copy.AxisData.ExternalEncoder.LoadType);
            Assert.Equal(720, copy.AxisData.ExternalEncoder.Load.MachineCycle);

            project.AxisData.Options.SCurveSettings.UseSCurveFilter = false;
            encoder.EnableExternalEncoder = false;
            Assert.True(new ReadFileFunctionality().ParseAxisXml(new SendFileFunctionality().GenerateAxisXml(project), copy));
            Assert.False(copy.AxisData.Options.SCurveSettings.UseSCurveFilter);
            Assert.False(copy.AxisData.ExternalEncoder.EnableExternalEncoder);
        }

        [Fact]
        public void DriveParameterXml_ReadBack_GivesEveryParameter()
        {
            var project = NewProject();
            var index = 0;
            foreach (var parameter in project.Drive.DriveParameters)
            {
                parameter.Value = -500 + 37 * index++;
                parameter.ParameterType = index % 2 == 0 ? DriveParameterTypes.PulseRatio : DriveParameterTypes.DriveSetting;
            }

            var copy = NewProject();
            Assert.True(new ReadFileFunctionality().ParseDriveParameters(new SendFileFunctionality().GenerateDriveParameterXml(project), copy));

            Assert.Equal(project.Drive.DriveParameters.Select(p => Tuple.Create(p.Parameter, p.Value, p.ParameterType)),
                copy.Drive.DriveParameters.Select(p => Tuple.Create(p.Parameter, p.Value, p.ParameterType)));
        }

        [Fact]
        public void SequenceTableAndComments_ReadBack_GiveAll200Steps()
        {
            var project = NewProject();
            foreach (var step in project.SequenceData.Steps)
            {
                var n = step.StepNumber;
                var on = n % 2 == 0;
                SetFlag(step.PreMove.WaitFlag, on, n % 90 + 1, FlagStates.High);
                SetFlag(step.PreMove.SetFlag, !on, (n + 1) % 90 + 1, FlagStates.Negated);
                SetFlag(step.PostMove.SetFlag, on, (n + 2) % 90 + 1, FlagStates.All);
                SetFlag(step.PostMove.WaitFlag, !on, (n + 3) % 90 + 1, FlagStates.Low);
                SetFlag(step.Branching.JumpBranchFlag, on, (n + 4) % 90 + 1, FlagStates.High);
                step.Move.MoveType = on ? MoveTypes.Incremental : MoveTypes.HomingTorque;
                step.Move.MoveDirection = on ? MoveDirections.CounterClockwisePosition : MoveDirections.ClockwisePosition;
                step.Move.Acceleration = n + 0.5;
                step.Move.Deceleration = n + 0.25;
                step.Move.Speed = n * 10;
                step.Move.Position = -n * 1.5;
                step.Move.RegistrationSpeed = n + 3;
                step.Move.RegistrationPosition = n + 4.75;
                step.PostMove.EnableTimeDelay = on;
                step.PostMove.TimeDelay = n * 10;
                step.Branching.NextTrueStepNumber = n % 200 + 1;
                step.Branching.NextFalseStepNumber = 201 - n;
                step.Comments = "Step " + n;
            }
            var send = new SendFileFunctionality();
            var tableFolder = send.GenerateSequenceTableCsv(project);
            var commentFile = send.GenerateCommentFile(_FileManagement.ConvertProjectToXml(project), project.ProjectFile);

            var copy = NewProject();
            var read = new ReadFileFunctionality();
            Assert.True(read.ParseSequenceTable(tableFolder + "/SeqTbl.csv", copy));
            Assert.True(read.ParseSequenceComments(commentFile, copy));

            Assert.Equal(200 * 22 * sizeof(double), new FileInfo(tableFolder + "/SeqTblBinary.bin").Length);
            Assert.Equal(200, copy.SequenceData.Steps.Count);
            foreach (var step in project.SequenceData.Steps)
            {
                var other = copy.SequenceData.Steps.Single(s => s.StepNumber == step.StepNumber);
                AssertFlag(step.PreMove.WaitFlag, other.PreMove.WaitFlag);
                AssertFlag(step.PreMove.SetFlag, other.PreMove.SetFlag);
                AssertFlag(step.PostMove.SetFlag, other.PostMove.SetFlag);
                AssertFlag(step.PostMove.WaitFlag, other.PostMove.WaitFlag);
                AssertFlag(step.Branching.JumpBranchFlag, other.Branching.JumpBranchFlag);
                Assert.Equal(step.Move.MoveType, other.Move.MoveType);
                Assert.Equal(step.Move.MoveDirection, other.Move.MoveDirection);
                Assert.Equal(new[] { step.Move.Acceleration, step.Move.Deceleration, step.Move.Speed, step.Move.Position, step.Move.RegistrationSpeed, step.Move.RegistrationPosition },
                    new[] { other.Move.Acceleration, other.Move.Deceleration, other.Move.Speed, other.Move.Position, other.Move.RegistrationSpeed, other.Move.RegistrationPosition });
                Assert.Equal(step.PostMove.EnableTimeDelay, other.PostMove.EnableTimeDelay);
                Assert.Equal(step.PostMove.EnableTimeDelay ? step.PostMove.TimeDelay : 0, other.PostMove.TimeDelay);
                Assert.Equal(step.Branching.NextTrueStepNumber, other.Branching.NextTrueStepNumber);
                Assert.Equal(step.Branching.NextFalseStepNumber, other.Branching.NextFalseStepNumber);
                Assert.Equal(step.Comments, other.Comments);
            }
        }

        [Fact]
        public void CurrentConfigurationFile_HoldsNameCommunicationAndFeedForward()
        {
            var project = NewProject();
            project.AxisData.Options.TuningSettings.UseVelocityFeedForward = false;

            var text = File.ReadAllText(new SendFileFunctionality().GenerateCurrentConfigurationFile(project));

            Assert.Equal(project.ProjectName + ",EtherNetIp,VffOff", text);
        }

        private static void SetFlag(IProjectFlag flag, bool enable, int number, FlagStates state)
        {
            flag.EnableFlag = enable;
            flag.Number = number;
            flag.State = state;
        }

        private static void AssertFlag(IProjectFlag expected, IProjectFlag actual)
        {
            Assert.Equal(expected.EnableFlag, actual.EnableFlag);
            if (expected.EnableFlag)
                Assert.Equal(expected.Number, actual.Number);
            Assert.Equal(expected.State, actual.State);
        }
    }
}
