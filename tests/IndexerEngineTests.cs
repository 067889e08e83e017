/*
 * Tests the indexer communication engine as composed through MEF, with either the whole simulator
 * driver assembly or a single recording driver. The tests cover connecting and the product check,
 * the loops that connect starts and disconnect stops, the hardware match rules, and the commands
 * passed on to the driver. They also round-trip the axis, drive parameter, sequence table and
 * configuration files that the send side writes and the read side parses. The recording driver's
 * hardware and call list are static and shared, so each test resets them, and Dispose disconnects
 * an engine that is still connected before the base class removes the test folder.
 */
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
        /// <summary>
        /// Static because composition, not the test, creates the driver instance; a test replaces
        /// it before the product check to choose the hardware reported.
        /// </summary>
        public static HardwareConfiguration Hardware = new HardwareConfiguration(true);
        /// <summary>
        /// Commands in the order the engine sent them; the reboot test joins them with "|" and
        /// compares the whole sequence.
        /// </summary>
        public static readonly List<string> Calls = new List<string>();

        /// <summary>
        /// These members hide the base ones with new, and because the class lists IDriver again,
        /// calls made through that interface map to these members and not to the simulator's.
        /// </summary>
        public new HardwareConfiguration CheckProductType(string ipAddress) { return Hardware; }
        public new bool SetIpSettings(IpSettingTypes ipType, IpSettingPorts ipPort, string ipAddress) { Calls.Add($"SetIpSettings {ipType} {ipPort} {ipAddress}"); return true; }
        public new bool ResetActiveIndexerAlarms() { Calls.Add("ResetActiveIndexerAlarms"); return true; }
        public new bool ResetIndexerAlarmHistory(string ipAddress) { Calls.Add("ResetIndexerAlarmHistory " + ipAddress); return true; }
        public new void Reboot() { Calls.Add("Reboot"); }
    }

    public class IndexerEngineTests : ProjectFolderTests
    {
        private Engine _Engine;

        public IndexerEngineTests()
        {
            // xUnit creates a new instance for each test, so this resets the static state before
            // every test.
            RecordingSimulatorDriver.Hardware = new HardwareConfiguration(true);
            RecordingSimulatorDriver.Calls.Clear();
        }

        public override void Dispose()
        {
            // Disconnect only when the engine is not already disconnected, as after an explicit
            // Disconnect, a failed product check or a reboot.
            if (_Engine != null && _Engine.ConnectionStatus != ConnectionStatuses.Disconnected)
                _Engine.Disconnect();
            base.Dispose();
        }

        /// <summary>The engine's assembly and one driver, as the App composes them.</summary>
        private Engine ComposeEngine(ComposablePartCatalog driverCatalog)
        {
            // The engine assembly plus whichever driver catalog the test passes, so the same
            // engine runs against either driver.
            var mef = new RenvarelMefService(new AssemblyCatalog(typeof(IEngine).Assembly), driverCatalog);
            var engineInfo = mef.Resolve<IndexerEngineInfo>();
            // One object must serve the engine info, engine properties and common engine
            // contracts, so all three views share one state.
            Assert.Same(engineInfo, mef.Resolve<IEngineProperties>());
            Assert.Same(engineInfo, mef.Resolve<ICommonEngine>());
            _Engine = (Engine)engineInfo;
            _Engine.Initialize();
            return _Engine;
        }

        private static object ReadValue(Engine engine, Tags id)
        {
            // Single throws if the tag list lacks the id or holds it twice.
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

            // The loops fill these values only after the product check, so they are polled with
            // the bounded wait rather than read at once.
            Assert.True(WaitFor(() => engine.ControllerFirmwareVersion == "1.2.3" && (double)ReadValue(engine, Tags.ActualPos) != 0
                && engine.ServoAxisData.Position != 0 && engine.IndexerFlags.Any(f => f.State == FlagStates.High) && engine.IsServoReady));
            Assert.Equal("192.168.1.1", engine.PortAIpAddress);
            Assert.Equal("255.255.255.0", engine.PortBSubnetMask);
            Assert.Equal("192.168.0.1", engine.DefaultGateway);

            engine.Disconnect();
            Assert.Equal(ConnectionStatuses.Disconnected, engine.ConnectionStatus);
            // A short pause lets the stopping loops finish before the reset values are checked.
            Thread.Sleep(100);
            Assert.Equal(string.Empty, engine.ControllerFirmwareVersion);
            Assert.False(engine.IsServoReady);
            Assert.Equal(0.0, ReadValue(engine, Tags.ActualPos));
            Assert.All(engine.IndexerTags.Where(t => t.Type == TagTypes.Boolean), t => Assert.Equal(false, t.ReadValue));
            Assert.All(engine.IndexerFlags, f => Assert.Equal(FlagStates.Off, f.State));
        }

        /// <summary>
        /// Sigma5 fails on the controller although its configuration is found; Sigma7 matches the
        /// controller, but with ConfigFound false the product is not compatible. Either failure
        /// must disconnect and clear the connected address.
        /// </summary>
        [Theory]
        [InlineData(ControllerTypes.Sigma5, true)]
        [InlineData(ControllerTypes.Sigma7, false)]
        public void ProductCheck_WrongOrUnknownHardware_FailsAndDisconnects(ControllerTypes controller, bool configFound)
        {
            var engine = ComposeEngine(new TypeCatalog(typeof(RecordingSimulatorDriver)));
            var project = NewProject();
            // Set after composition but before the check, since the driver returns this static
            // field when asked for the product type.
            RecordingSimulatorDriver.Hardware = new HardwareConfiguration(false)
            {
                Controller = controller, Communication = CommunicationTypes.EtherNetIp, Motion = LoadTypes.Rotary, ConfigFound = configFound
            };

            Assert.True(engine.Connect("127.0.0.1", project));
            Assert.False(engine.CheckProductType("127.0.0.1", project.AxisData.ConfigFlag, project.Drive));

            Assert.Equal(ConnectionStatuses.Disconnected, engine.ConnectionStatus);
            Assert.Equal(string.Empty, engine.ConnectedIpAddress);
            Assert.Equal(controller == ControllerTypes.Sigma7, engine.HardwareConfiguration.ControllerMatch);
            Assert.Equal(configFound, engine.HardwareConfiguration.ProductCompatible);
        }

        [Fact]
        public void HardwareConfiguration_MatchesControllerMotionAndCommunicationUnlessTheDriveServesAny()
        {
            var project = NewProject();
            // Traced: Sigma7 matches the project's controller, and with the drive communication
            // agnostic MechatrolinkIII still counts as a match; Linear differs from the project's
            // rotary motion, so the result is "False True,True,False".
            var hardware = new HardwareConfiguration(false) { Controller = ControllerTypes.Sigma7, Motion = LoadTypes.Linear, Communication = CommunicationTypes.MechatrolinkIII, CommunicationAgnostic = true };
            Func<string> check = () => hardware.CheckHardwareConfiguration(project.AxisData.ConfigFlag, project.Drive) + " "
                + string.Join(",", hardware.ControllerMatch, hardware.CommunicationMatch, hardware.MotionMatch);

            Assert.Equal("False True,True,False", check());
            // Rotary motion now matches, but with agnostic off MechatrolinkIII no longer matches
            // EtherNetIp: "False True,False,True".
            hardware.Motion = LoadTypes.Rotary;
            hardware.CommunicationAgnostic = false;
            Assert.Equal("False True,False,True", check());
            // With EtherNetIp all three match and the check passes.
            hardware.Communication = CommunicationTypes.EtherNetIp;
            Assert.Equal("True True,True,True", check());
        }

        [Fact]
        public void PingEthernetSettingsAlarmResetAndReboot_ReachTheDriverAndSetTheStatuses()
        {
            var engine = ComposeEngine(new TypeCatalog(typeof(RecordingSimulatorDriver)));
            var project = NewProject();
            Assert.True(engine.Connect("127.0.0.1", project));
            Assert.True(engine.CheckProductType("127.0.0.1", project.AxisData.ConfigFlag, project.Drive));

            var pingStatuses = new List<PingTestStatuses>();
            // Records each PingStatus change in order; the ping must go through InProgress and
            // Pass and end reset to NotTested before PingTest returns.
            engine.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Engine.PingStatus)) pingStatuses.Add(engine.PingStatus); };
            engine.PingTest("127.0.0.1");
            Assert.Equal("InProgress,Pass,NotTested", string.Join(",", pingStatuses));

            engine.SetIpSettings(IpSettingTypes.SubnetMask, IpSettingPorts.PortB, "255.255.0.0");
            engine.ResetActiveAlarms();
            engine.ResetAlarmHistory();
            // None of these three commands may change the connection status.
            Assert.Equal(ConnectionStatuses.Connected, engine.ConnectionStatus);

            // Reboot blocks, so it runs on a task while the test watches for the Rebooting status;
            // it then has up to 40 seconds to end disconnected with no address.
            var reboot = Task.Run(() => engine.Reboot());
            Assert.True(WaitFor(() => engine.ConnectionStatus == ConnectionStatuses.Rebooting));
            Assert.True(reboot.Wait(40000));
            Assert.Equal(ConnectionStatuses.Disconnected, engine.ConnectionStatus);
            Assert.Equal(string.Empty, engine.ConnectedIpAddress);
            // The driver receives the commands in the order they were issued, and the alarm
            // history reset carries the connected address.
            Assert.Equal("SetIpSettings SubnetMask PortB 255.255.0.0|ResetActiveIndexerAlarms|ResetIndexerAlarmHistory 127.0.0.1|Reboot",
                string.Join("|", RecordingSimulatorDriver.Calls));
        }

        /// <summary>
        /// One load type whose machine cycle is asserted and one whose cycle is not, with two pulse
        /// train types and both motor directions.
        /// </summary>
        [Theory]
        [InlineData(LoadTypes.ContinuousStops, EncoderPulseTrainTypes.Quadrature4, MotorDirections.Reverse)]
        [InlineData(LoadTypes.SoftLimits, EncoderPulseTrainTypes.PulseDirX2, MotorDirections.Normal)]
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
            // The encoder's own load type and cycle are set apart from the axis load type, so both
            // cases must read back ContinuousStops and 720.
            encoder.LoadType = LoadTypes.ContinuousStops;
            encoder.Load.MachineCycle = 720;

            var copy = NewProject();
            // Generate writes the axis XML and returns what Parse reads; parsing into a second
            // project means no value can come from the source object.
            Assert.True(new ReadFileFunctionality().ParseAxisXml(new SendFileFunctionality().GenerateAxisXml(project), copy));

            Assert.Equal(loadType, copy.AxisData.Units.LoadType);
            // The machine cycle is asserted only for ContinuousStops; in the SoftLimits case it is
            // not checked.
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

            // The second round trip parses into the same copy, so the false values show that the
            // parse overwrites switches the first one left true.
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
                // Values run -500, -463, -426 and so on, covering negative and positive numbers.
                // The post-increment leaves index odd for the first parameter, so the types
                // alternate starting with DriveSetting.
                parameter.Value = -500 + 37 * index++;
                parameter.ParameterType = index % 2 == 0 ? DriveParameterTypes.PulseRatio : DriveParameterTypes.DriveSetting;
            }

            var copy = NewProject();
            Assert.True(new ReadFileFunctionality().ParseDriveParameters(new SendFileFunctionality().GenerateDriveParameterXml(project), copy));
            // The read leaves the file free to be written again.
            new SendFileFunctionality().GenerateDriveParameterXml(project);

            // Compared as ordered tuples of code, value and type, so the order, the count and
            // every field must survive the round trip.
            Assert.Equal(project.Drive.DriveParameters.Select(p => Tuple.Create(p.Parameter, p.Value, p.ParameterType)),
                copy.Drive.DriveParameters.Select(p => Tuple.Create(p.Parameter, p.Value, p.ParameterType)));
        }

        [Fact]
        public void SequenceTableAndComments_ReadBack_GiveAll200Steps()
        {
            var project = NewProject();
            foreach (var step in project.SequenceData.Steps)
                FillStep(step);
            var send = new SendFileFunctionality();
            var tableFolder = send.GenerateSequenceTableCsv(project);
            var commentFile = send.GenerateCommentFile(_Files.ConvertProjectToXml(project), project.ProjectFile);

            var copy = NewProject();
            // A bare sequence object is parsed as well, so the table parse must also work on
            // sequence data outside a project.
            var sequence = NewProject().SequenceData;
            var read = new ReadFileFunctionality();
            Assert.True(read.ParseSequenceTable(tableFolder + "/SeqTbl.csv", copy));
            Assert.True(read.ParseSequenceTable(tableFolder + "/SeqTbl.csv", sequence));
            // The reads leave the table free to be written again.
            send.GenerateSequenceTableCsv(project);
            Assert.True(read.ParseSequenceComments(commentFile, copy));
            // A copy of the sequence keeps every field, the time delay's switch too.
            Assert.Equal(project.SequenceData.Steps.Select(StepFields), new IndexerSequence(project.SequenceData.Steps).Steps.Select(StepFields));

            // 200 steps of 22 doubles at 8 bytes each: 35200 bytes.
            Assert.Equal(200 * 22 * sizeof(double), new FileInfo(tableFolder + "/SeqTblBinary.bin").Length);
            // Steps orders by step number and applies StepFields, so the flag numbers and delays
            // of disabled fields don't count; the comments come from the comment file.
            Assert.Equal(Steps(project), Steps(copy));
        }

        [Fact]
        public void CurrentConfigurationFile_HoldsNameCommunicationAndFeedForward()
        {
            var project = NewProject();
            project.AxisData.Options.TuningSettings.UseVelocityFeedForward = false;

            var text = File.ReadAllText(new SendFileFunctionality().GenerateCurrentConfigurationFile(project));

            // With velocity feed forward off, the file holds the project name, the communication
            // type and VffOff, joined by commas.
            Assert.Equal(project.ProjectName + ",EtherNetIp,VffOff", text);
        }
    }
}
