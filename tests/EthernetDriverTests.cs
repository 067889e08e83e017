using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using WelvaRel.IndexerCommunication;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;
using WelvaRel.ProjectInfo.StepInfo;
using Xunit;
using EthernetDriver = WelvaRel.Modules.IndexerCommunication.Drivers.Ethernet.Driver.Driver;
using IndexerEngine = WelvaRel.Modules.IndexerCommunication.Engine.Engine;
using IndexerEngineInfo = WelvaRel.Info.IndexerCommunication.IEngineInfo;

namespace WelvaRel.Tests
{
    /// <summary>
    /// The indexer engine with the Ethernet driver, composed as the program composes them, against
    /// the stand-in indexer on 127.0.0.1 (ports 80 and 4040).
    /// </summary>
    [Collection("Stand-in indexer ports and user settings")]
    public class EthernetDriverTests : StandInIndexerTests
    {
        private readonly CompositionContainer _Container;
        private readonly IndexerEngineInfo _Engine;
        private readonly IEngineProperties _Properties;

        public EthernetDriverTests()
        {
            _Container = new CompositionContainer(new AggregateCatalog(
                new AssemblyCatalog(typeof(WelvaRel.Modules.FileManagement.Engine.IEngine).Assembly),
                new AssemblyCatalog(typeof(IndexerEngine).Assembly),
                new AssemblyCatalog(typeof(EthernetDriver).Assembly)));
            _Engine = _Container.GetExportedValue<IndexerEngineInfo>();
            _Properties = _Container.GetExportedValue<IEngineProperties>();
            foreach (var engine in _Container.GetExportedValues<ICommonEngine>())
                engine.Initialize();
        }

        public override void Dispose()
        {
            foreach (var engine in _Container.GetExportedValues<ICommonEngine>())
                engine.Deinitialize();
            _Container.Dispose();
            base.Dispose();
        }

        /// <summary>Connect with the product check, as the connect method does.</summary>
        private bool Connect(IProjectData project)
        {
            return _Engine.Connect(Address, project) && _Engine.CheckProductType(Address, project.AxisData.ConfigFlag, project.Drive);
        }

        [Theory]
        [InlineData(EtherNetIpModel, true)]
        [InlineData("SGD7S-2R8AQ0A", false)]
        public void Connect_ProductCheckPassesForTheProjectsModelAndDisconnectsForAnother(string model, bool matches)
        {
            StartIndexer(model);

            Assert.Equal(matches, Connect(NewProject("Connect")));

            Assert.Equal(matches ? ConnectionStatuses.Connected : ConnectionStatuses.Disconnected, _Properties.ConnectionStatus);
            Assert.Equal(ControllerTypes.Sigma7, _Properties.HardwareConfiguration.Controller);
            Assert.Equal(matches, _Properties.HardwareConfiguration.CommunicationMatch);
            if (matches)
                Assert.True(WaitFor(() => !string.IsNullOrEmpty(_Properties.ControllerFirmwareVersion)));
        }

        [Fact]
        public void Connect_FailsWhenNoIndexerAnswers()
        {
            Assert.False(_Engine.Connect(Address, NewProject("Nothing")));
            Assert.Equal(ConnectionStatuses.Disconnected, _Properties.ConnectionStatus);
        }

        [Fact]
        public void DownloadThenUploadIntoANewProject_GivesBackAxisSettingsDriveParametersStepsAndComments()
        {
            StartIndexer();
            // The controller program is halted, so it takes a new sequence table.
            _Indexer.SetVariable("@GV.IW_IsProgramHalted", true);
            var sent = NewProject("Sent");
            sent.Properties.Customer = "Customer A";
            sent.AxisData.Units.LoadSettings.MachineCycle = 360;
            sent.AxisData.Options.SCurveSettings.UseSCurveFilter = true;
            sent.AxisData.Options.SCurveSettings.SCurveFilter = 3;
            sent.AxisData.Options.Limits.ForwardTorqueLimit = 250;
            var step = sent.SequenceData.Steps.Single(s => s.StepNumber == 5);
            step.Move.MoveType = MoveTypes.Normal;
            step.Move.Speed = 120.5;
            step.Move.Position = 33.25;
            step.Move.Acceleration = 500;
            step.Move.MoveDirection = MoveDirections.ClockwisePosition;
            step.PreMove.WaitFlag.EnableFlag = true;
            step.PreMove.WaitFlag.Number = 7;
            step.PreMove.WaitFlag.State = FlagStates.High;
            step.Branching.NextTrueStepNumber = 9;
            step.Comments = "Clamp the part";
            Assert.True(Connect(sent));
            Assert.True(WaitFor(() => (bool)_Properties.IndexerTags.Single(t => t.Id == Tags.IsProgramHalted).ReadValue));
            var sequenceTableResults = new List<bool>();
            _Properties.SequenceTableDownloaded += (sender, success) => sequenceTableResults.Add(success);

            // As the download method does, with the axis data and the sequence.
            _Engine.SendAxisXml(sent);
            _Engine.SendUserDataXml(sent);
            _Engine.SendDriveParameterXml(sent);
            _Engine.SendComments(_Files.ConvertProjectToXml(sent), sent.ProjectFile);
            _Engine.SendSequenceTable(sent);
            _Engine.SendCurrentConfigurationName(sent);
            Assert.Equal(new[] { true }, sequenceTableResults);

            // As the upload method does, into a new project.
            var read = NewProject("Read");
            _Engine.ReadAxisXml(read);
            _Engine.ReadUserDataXml(read);
            _Engine.ReadDriveParameters(read);
            var comments = _Engine.ReadComments(read);
            Assert.NotNull(comments);
            _Engine.ParseAxisComments(read, _Files.ConvertXmlToProject(File.ReadAllText(comments)));
            _Engine.ReadSequenceTable(read);

            Assert.Equal("Customer A", read.Properties.Customer);
            Assert.Equal(360, read.AxisData.Units.LoadSettings.MachineCycle);
            Assert.True(read.AxisData.Options.SCurveSettings.UseSCurveFilter);
            Assert.Equal(3, read.AxisData.Options.SCurveSettings.SCurveFilter);
            Assert.Equal(250, read.AxisData.Options.Limits.ForwardTorqueLimit);
            Assert.Equal(Parameters(sent), Parameters(read));
            Assert.Equal(Steps(sent), Steps(read));
        }

        private static string[] Parameters(IProjectData project)
        {
            return project.Drive.DriveParameters.OrderBy(p => p.Parameter).Select(p => p.Parameter.ToString("X4") + "=" + p.Value).ToArray();
        }

        [Fact]
        public void MotorAndSequenceTestCommands_WrittenAsTags_ReachTheIndexer_AndAMomentaryOneDropsOnceRead()
        {
            StartIndexer();
            Assert.True(Connect(NewProject("Tag")));
            Func<Tags, ITag> tag = id => _Properties.IndexerTags.Single(t => t.Id == id);
            var start = tag(Tags.SequenceStartCmd);
            var startReads = new ConcurrentQueue<object>();
            ((INotifyPropertyChanged)start).PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(ITag.ReadValue)) startReads.Enqueue(start.ReadValue); };
            // A write made while the read loop reads the same tag gives way to the value read
            // (Engine.ReadWriteAllTags), so the test writes again until the indexer holds it.
            Func<ITag, object, bool> written = (t, value) =>
            {
                if (!value.Equals(t.ReadValue))
                    t.WriteValue = value;
                return value.Equals(t.ReadValue);
            };

            Assert.True(WaitFor(() => written(tag(Tags.JogSpeed), 12.5) & written(tag(Tags.SequenceStartingStep), (short)3)
                & (startReads.Contains(true) || written(start, true))));

            Assert.True(WaitFor(() => false.Equals(start.ReadValue) && false.Equals(start.WriteValue)));
        }

        [Fact]
        public void Flag40_IsReadFromBit7OfTheSecondFlagWord()
        {
            StartIndexer();
            _Indexer.SetVariable("@GV.IW_Flags2", 1UL << 7);
            Assert.True(Connect(NewProject("Flags")));
            var flags = ((IndexerEngine)_Properties).IndexerFlags;
            Func<int, FlagStates> state = number => flags.Single(f => f.Number == number).State;
            var set = new[] { FlagStates.Triggered, FlagStates.NotTriggeredFailed };
            var clear = new[] { FlagStates.NotTriggered, FlagStates.TriggeredFailed };

            Assert.True(WaitFor(() => set.Contains(state(40))));
            Assert.Contains(state(39), clear);
            Assert.Contains(state(41), clear);
            Assert.Contains(state(8), clear);
        }

        [Fact]
        public void RaisedAlarm_IsActiveAndInTheHistory_AndTheResetsClearThem()
        {
            StartIndexer();
            // Raised first, so the alarm reference that the read loop loads on start holds it.
            _Indexer.RaiseAlarm(0x1A2B, "AXIS1", "Overload");
            var engine = (IndexerEngine)_Properties;

            Assert.True(Connect(NewProject("Alarms")));

            Assert.True(WaitFor(() => _Properties.TsActiveAlarms.Count == 1 && engine.TsAlarmHistory.Count == 1));
            var active = _Properties.TsActiveAlarms.Single();
            Assert.Equal(new[] { "00001A2B", "AXIS1", "Overload" }, new[] { active.AlarmCode, active.AlarmSource, active.Description });
            Assert.Equal("00001A2B", engine.TsAlarmHistory.Single().AlarmCode);
            Assert.True(engine.IsAlarmActive);

            _Engine.ResetActiveAlarms();
            _Engine.ResetAlarmHistory();

            Assert.True(WaitFor(() => _Properties.TsActiveAlarms.Count == 0 && engine.TsAlarmHistory.Count == 0 && !engine.IsAlarmActive));
        }
    }
}
