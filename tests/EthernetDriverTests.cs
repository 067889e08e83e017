/*
 * Tests the indexer engine and the Ethernet driver directly, without the async methods or a thread
 * manager. The constructor composes the file management engine, the indexer engine and the
 * Ethernet driver into one MEF container and initializes each ICommonEngine export; Dispose
 * deinitializes them and disposes the container before the base class. Connect joins the
 * connection and the product check with &&, so the check runs only after a connection succeeds.
 * Tests that need an indexer call StartIndexer first, and one test drives the Ethernet driver
 * without the engine.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using WelvaRel.IndexerCommunication;
using WelvaRel.ProjectInfo;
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
        /// <summary>
        /// The Flag40 test casts this to IndexerEngine to reach IndexerFlags, so the export must be
        /// that type.
        /// </summary>
        private readonly IEngineProperties _Properties;

        public EthernetDriverTests()
        {
            _Container = new CompositionContainer(new AggregateCatalog(
                new AssemblyCatalog(typeof(WelvaRel.Modules.FileManagement.Engine.IEngine).Assembly),
                new AssemblyCatalog(typeof(IndexerEngine).Assembly),
                new AssemblyCatalog(typeof(EthernetDriver).Assembly)));
            _Engine = _Container.GetExportedValue<IndexerEngineInfo>();
            _Properties = _Container.GetExportedValue<IEngineProperties>();
            // Every engine is initialized before any test runs, and Dispose gets the same exports
            // again to deinitialize them.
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

        [Fact]
        public void Connect_FailsWhenNoIndexerAnswers()
        {
            // No indexer is started, so the connection fails and the status stays Disconnected.
            Assert.False(_Engine.Connect(Address, NewProject("Nothing")));
            Assert.Equal(ConnectionStatuses.Disconnected, _Properties.ConnectionStatus);
        }

        [Fact]
        public void Driver_ReportsAWrittenIpSetting_AndDisconnectsAfterTheLinkDropped()
        {
            StartIndexer();
            // Built with new, outside the container, so only the driver's own connection is
            // tested.
            var driver = new EthernetDriver();
            Assert.True(driver.Connect(Address));

            Assert.True(driver.SetIpSettings(IpSettingTypes.SubnetMask, IpSettingPorts.PortA, "255.255.0.0"));

            // The indexer stops before Disconnect, so the disconnect has to finish with the link
            // already down.
            _Indexer.Stop();
            driver.Disconnect();
            Assert.Null(driver.IndexerConnection);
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

            // The checks are joined with & rather than &&, so every poll writes all three tags
            // even when an earlier one is not yet read back. The start command counts once any
            // read saw true, because it drops again soon after.
            Assert.True(WaitFor(() => written(tag(Tags.JogSpeed), 12.5) & written(tag(Tags.SequenceStartingStep), (short)3)
                & (startReads.Contains(true) || written(start, true))));

            // Both the read and the written value of the start command return to false.
            Assert.True(WaitFor(() => false.Equals(start.ReadValue) && false.Equals(start.WriteValue)));
        }

        [Fact]
        public void Flag40_IsReadFromBit7OfTheSecondFlagWord()
        {
            StartIndexer();
            // 1UL << 7 is 128, so only bit 7 of the second flag word is set.
            _Indexer.SetVariable("@GV.IW_Flags2", 1UL << 7);
            Assert.True(Connect(NewProject("Flags")));
            var flags = ((IndexerEngine)_Properties).IndexerFlags;
            Func<int, FlagStates> state = number => flags.Single(f => f.Number == number).State;
            var set = new[] { FlagStates.Triggered, FlagStates.NotTriggeredFailed };
            var clear = new[] { FlagStates.NotTriggered, FlagStates.TriggeredFailed };

            Assert.True(WaitFor(() => set.Contains(state(40))));
            // Flags 39 and 41 are its neighbours and flag 8 is checked too, so a bit read from the
            // wrong word or position would show up here.
            Assert.Contains(state(39), clear);
            Assert.Contains(state(41), clear);
            Assert.Contains(state(8), clear);
        }
    }
}
