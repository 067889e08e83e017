/*
 * Runs each user operation through the async methods as the program composes and queues them, then
 * checks the active project, the files written and the indexer engine. Compose builds the MEF
 * service, resolves the engine and the project, and creates a new project through the new-project
 * method, so every test starts from an active project whose file lies in the test folder. Methods
 * that raise a result event are awaited through Wait, which subscribes before it enqueues. Methods
 * without one are awaited by WaitForQueuedMethods, which queues a marker behind them. Ethernet
 * tests call StartIndexer before Compose so the driver finds an indexer at Address.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using GaltaLix.Mef;
using IndexerStandIn;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.Configure;
using WelvaRel.AsyncMethods.Connection;
using WelvaRel.AsyncMethods.FileManagementCommunication;
using WelvaRel.AsyncMethods.Monitor;
using WelvaRel.Core;
using WelvaRel.Core.ProjectInfo;
using WelvaRel.FileManagement;
using WelvaRel.IndexerCommunication;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;
using Xunit;
using EthernetDriver = WelvaRel.Modules.IndexerCommunication.Drivers.Ethernet.Driver.Driver;
using IndexerEngine = WelvaRel.Modules.IndexerCommunication.Engine.Engine;
using SimulatorDriver = WelvaRel.Modules.IndexerCommunication.Drivers.Simulator.Driver.Driver;

namespace WelvaRel.Tests
{
    /// <summary>
    /// Each user operation as the program runs it: the async methods composed by MEF as the App
    /// composes them, enqueued as the view models enqueue them, run on ThreadManager's thread.
    /// </summary>
    [Collection("Stand-in indexer ports and user settings")]
    public class AsyncMethodTests : StandInIndexerTests
    {
        /// <summary>
        /// Set by Compose, and every Resolve goes through it, so resolving before Compose throws a
        /// NullReferenceException.
        /// </summary>
        private RenvarelMefService _Mef;
        /// <summary>
        /// The engine resolved through its info interface and cast to the concrete type, so tests
        /// can read ConnectionStatus, tags, IP settings and alarms; it stays null until Compose
        /// runs, which Dispose checks.
        /// </summary>
        private IndexerEngine _Engine;

        /// <summary>
        /// The async methods, both engines and one driver as assembly catalogs; Project and
        /// ThreadManager from WelvaRel.Core (whose assembly holds a WPF class) as a type catalog.
        /// Starts with a new Sigma 7 EtherNet/IP rotary project saved nowhere yet.
        /// </summary>
        private IProject Compose(Type driver)
        {
            // The driver argument decides which driver assembly joins the catalogs, so the same
            // methods run either on the simulator or over Ethernet.
            _Mef = new RenvarelMefService(
                new AssemblyCatalog(typeof(WelvaRel.Application.AsyncMethods.FileManagementCommunication.NewProjectMethod).Assembly),
                new AssemblyCatalog(typeof(WelvaRel.Modules.FileManagement.Engine.IEngine).Assembly),
                new AssemblyCatalog(typeof(IndexerEngine).Assembly),
                new AssemblyCatalog(driver.Assembly),
                new TypeCatalog(typeof(Project), typeof(ThreadManager)));
            // The cast throws if the export of the info interface is not the concrete indexer
            // engine.
            _Engine = (IndexerEngine)_Mef.Resolve<WelvaRel.Info.IndexerCommunication.IEngineInfo>();
            var project = _Mef.Resolve<IProject>();
            // The starting project is made by the method itself, with the test waiting for
            // NewProjectCreated, so ActiveProject is the one the method built.
            var newProject = Resolve<INewProjectMethod>();
            Wait(h => newProject.NewProjectCreated += h, () => newProject.Enqueue(Tuple.Create(ControllerTypes.Sigma7, CommunicationTypes.EtherNetIp, LoadTypes.Rotary, VoltageTypes.Low_Voltage)));
            // Gives the new project a path in the test folder, so a later SaveProject writes
            // there; nothing is written by Compose.
            project.ActiveProject.ProjectFile = PathOf("Project.lwx");
            return project;
        }

        private T Resolve<T>()
        {
            return _Mef.Resolve<T>();
        }

        /// <summary>
        /// The engine is deinitialized before the base class disposes. A test that failed before
        /// Compose leaves _Engine null and skips this step.
        /// </summary>
        public override void Dispose()
        {
            if (_Engine != null)
                _Engine.Deinitialize();
            base.Dispose();
        }

        /// <summary>
        /// Connects through the connect method as the connect page does; returns the product
        /// check's result.
        /// </summary>
        private bool Connect()
        {
            // Address comes from the base class; the returned value is the ProductCheckComplete
            // argument, which is false when the hardware does not match the project.
            var connect = Resolve<IConnectMethod>();
            return Wait<bool>(h => connect.ProductCheckComplete += h, () => connect.Enqueue(Address));
        }

        #region Project files

        [Fact]
        public void NewProject_BecomesTheActiveProject()
        {
            // Compose has already made a Sigma 7 EtherNet/IP rotary project, so a second new
            // project with other choices shows that the method replaces the active one.
            var project = Compose(typeof(SimulatorDriver));
            var newProject = Resolve<INewProjectMethod>();

            Wait(h => newProject.NewProjectCreated += h, () => newProject.Enqueue(Tuple.Create(ControllerTypes.Sigma5, CommunicationTypes.MechatrolinkIII, LoadTypes.Linear, VoltageTypes.Volt400)));

            // The four chosen types land in ConfigFlag, and the new project gets 200 steps with
            // these choices.
            var config = project.ActiveProject.AxisData.ConfigFlag;
            Assert.Equal(new object[] { ControllerTypes.Sigma5, CommunicationTypes.MechatrolinkIII, LoadTypes.Linear, VoltageTypes.Volt400 },
                new object[] { config.ControllerType, config.CommunicationType, config.MotionType, config.VoltageType });
            Assert.Equal(200, project.ActiveProject.SequenceData.Steps.Count);
        }

        /// <summary>
        /// 2 is the current format and is read as saved; 1 is the older serialized format and must
        /// be upgraded; 3 is newer than supported and must be refused.
        /// </summary>
        [Theory]
        [InlineData(2)]
        [InlineData(1)]
        [InlineData(3)]
        public void OpenProject_ReportsTheFileVersion_RefusesANewerOne_AndLeavesADisconnectedIndexerAlone(int fileVersion)
        {
            var project = Compose(typeof(SimulatorDriver));
            var before = project.ActiveProject;
            string file;
            if (fileVersion == 1)
            {
                // A version 1 file is built from ProjectDataV1 with one step, a jog speed and a
                // serial resolution, and written as .lwp with XmlSerializer, so the upgrade can be
                // checked field by field.
                var oldProject = new ProjectDataV1 { ProjectFile = PathOf("Old.lwp"), LastConnectedIpAddress = Address };
                oldProject.TestSettings.JogSpeed = 12.5;
                oldProject.SequenceData.Steps.Add(new StepData(1) { Comments = "first" });
                oldProject.AxisData.Options.SerialResolution = SerialResolutionTypes.TWELVEBIT;
                using (var writer = new StreamWriter(oldProject.ProjectFile))
                    new XmlSerializer(typeof(ProjectDataV1)).Serialize(writer, oldProject);
                file = oldProject.ProjectFile;
            }
            else
            {
                before.TestSettings.JogSpeed = 12.5;
                file = PathOf("Saved.lwx");
                // The current project is serialized and its FileVersion element rewritten. For 2
                // the Replace changes nothing; for 3 it yields a file that claims a newer version.
                File.WriteAllText(file, _Files.ConvertProjectToXml(before)
                    .Replace("<FileVersion>2</FileVersion>", "<FileVersion>" + fileVersion + "</FileVersion>"));
            }
            var statuses = new List<ConnectionStatuses>();
            // Records every ConnectionStatus change; it must stay empty, because opening a project
            // leaves the disconnected indexer alone.
            _Engine.PropertyChanged += (sender, e) => { if (e.PropertyName == "ConnectionStatus") statuses.Add(_Engine.ConnectionStatus); };
            var open = Resolve<IOpenProjectMethod>();
            // One event handle serves both outcomes, so the wait ends on whichever event fires,
            // and opened or refused records which one did.
            int? opened = null, refused = null;
            var raised = new ManualResetEventSlim();
            open.ProjectOpened += (sender, version) => { opened = version; raised.Set(); };
            open.InvalidProjectVersion += (sender, version) => { refused = version; raised.Set(); };

            open.Enqueue(file);

            Assert.True(raised.Wait(TimeSpan.FromSeconds(30)));
            Assert.Empty(statuses);
            if (fileVersion == 3)
            {
                // When refused, only InvalidProjectVersion fires with 3, the active project is the
                // same instance as before, and converting the file directly throws with Version 3.
                Assert.Equal(new int?[] { null, 3 }, new[] { opened, refused });
                Assert.Same(before, project.ActiveProject);
                Assert.Equal(3, Assert.Throws<InvalidFileVersionException>(() => _Files.ConvertXmlToProject(File.ReadAllText(file))).Version);
            }
            else
            {
                Assert.Equal(new int?[] { fileVersion, null }, new[] { opened, refused });
                // The opened project takes the .lwx extension, so Old.lwp becomes Old.lwx and
                // Saved.lwx keeps its name.
                Assert.Equal(Path.ChangeExtension(file, ".lwx"), project.ActiveProject.ProjectFile);
                // The 12.5 jog speed from the file reaches the engine's JogSpeed tag as its
                // WriteValue even though no indexer is connected.
                Assert.Equal(12.5, Convert.ToDouble(_Engine.IndexerTags.Single(t => t.Id == Tags.JogSpeed).WriteValue));
                var upgraded = project.ActiveProject;
                // A version 1 file comes up as version 2 with its address and step comment kept,
                // ControllerType Indexer, and the serial resolution moved under
                // Options.EncoderSettings.
                if (fileVersion == 1)
                    Assert.Equal(new object[] { 2, Address, "first", ControllerTypes.Indexer, SerialResolutionTypes.TWELVEBIT },
                        new object[] { upgraded.FileVersion, upgraded.LastConnectedIpAddress, upgraded.SequenceData.Steps.Single().Comments,
                            upgraded.AxisData.ConfigFlag.ControllerType, upgraded.AxisData.Options.EncoderSettings.SerialResolution });
            }
        }

        [Fact]
        public void SaveProject_WritesTheActiveProjectToItsPath()
        {
            var project = Compose(typeof(SimulatorDriver));
            project.ActiveProject.Properties.Customer = "Customer A";
            var save = Resolve<ISaveProjectMethod>();

            // Saves to the Project.lwx path set by Compose, and the file is read back through
            // _Files.OpenProject to compare the customer.
            Wait(h => save.ProjectSaved += h, () => save.Enqueue());

            int version;
            Assert.Equal("Customer A", _Files.OpenProject(PathOf("Project.lwx"), out version).Properties.Customer);

            // A path that cannot be written (a folder) raises no ProjectSaved.
            var saved = false;
            // The handler left by the earlier Wait stays subscribed but only signals its finished
            // event again; this one records whether a second save raised the event.
            save.ProjectSaved += (sender, e) => saved = true;
            project.ActiveProject.ProjectFile = Path.GetDirectoryName(PathOf("Project.lwx"));
            save.Enqueue();
            // No event is raised on failure, so the test waits for the queue to drain; only then
            // can it say the save finished without ProjectSaved.
            WaitForQueuedMethods();
            Assert.False(saved);
        }

        [Fact]
        public void SaveProjectAs_WritesTheProjectUnderTheNewName_AndMakesItTheActiveFile()
        {
            var project = Compose(typeof(SimulatorDriver));
            project.ActiveProject.Properties.Customer = "Customer A";
            var saveAs = Resolve<ISaveProjectAsMethod>();
            // With no "ProjectDirectory" slot set, as here, no dialog is shown and the method
            // names the file itself.
            try
            {
                // The method names the file TestString, a relative path resolved against the
                // working directory, so finally deletes it even when an assertion fails.
                saveAs.Enqueue();
                WaitForQueuedMethods();

                Assert.Equal("TestString", project.ActiveProject.ProjectFile);
                int version;
                Assert.Equal("Customer A", _Files.OpenProject("TestString", out version).Properties.Customer);
            }
            finally
            {
                File.Delete("TestString");
            }
        }

        [Fact]
        public void PasteStepThenClearStep_ChangeTheStepsOfTheActiveProject()
        {
            var project = Compose(typeof(SimulatorDriver));
            var steps = project.ActiveProject.SequenceData.Steps;
            // Step 2 is filled and its fields captured before the paste, so the last assertion can
            // show that neither paste nor clear changed the source step.
            var copied = steps.Single(s => s.StepNumber == 2);
            FillStep(copied);
            var copiedFields = StepFields(copied);
            var paste = Resolve<IPasteStepMethod>();
            var clear = Resolve<IClearStepMethod>();

            // Step 3 is looked up again after each method instead of being held, so the checks
            // hold whether a method edits the StepData in place or replaces it in Steps.
            Wait(h => paste.StepPasted += h, () => paste.Enqueue(copied, steps.Single(s => s.StepNumber == 3)));

            var target = steps.Single(s => s.StepNumber == 3);
            Assert.Equal(copiedFields, StepFields(target));
            // The pasted Move must be a separate object; a shared one would let a later edit to
            // either step change the other.
            Assert.NotSame(copied.Move, target.Move);

            Wait(h => clear.StepCleared += h, () => clear.Enqueue(target));

            target = steps.Single(s => s.StepNumber == 3);
            // A cleared step must match a newly built StepData(3) field for field.
            Assert.Equal(StepFields(new StepData(3)), StepFields(target));
            Assert.Equal(copiedFields, StepFields(copied));
        }

        [Fact]
        public void ReadSigmaWinPlusFile_RefusesAnotherDrive_AndReplacesTheDriveParametersWithTheFiles()
        {
            var project = Compose(typeof(SimulatorDriver));
            // The collection is held before any import, and the final checks read this same
            // reference, so they pass only if the import changes the collection in place.
            var parameters = project.ActiveProject.Drive.DriveParameters;
            var parameterCount = parameters.Count;
            var method = Resolve<IReadSigmaWinPlusFileMethod>();
            var otherDrive = PathOf("Other.mmpx");
            // Its SERVO-TYPE differs from Drive.mmpx's, so the method reports a type mismatch.
            File.WriteAllLines(otherDrive, new[] { "SERVO-TYPE,SGD7S-2R8D00A", "ServoControlType,2048", "UserPrm,100,40" });
            var drive = PathOf("Drive.mmpx");
            File.WriteAllLines(drive, new[] { "SERVO-TYPE,SGD7S-2R8A00A", "ServoControlType,2048", "[Servo]", "Servo;39,UserPrm,000,1", "UserPrm,100,40", "UserPrm,207,16",
                "UserPrm,124,-1,1", "UserPrm,20E,65536", "UserPrm,ZZZ,12", "UserPrm,604,1", "UserPrm,100,x5", "UserPrm,100,50" });

            Wait(h => method.SigmaWinFileProjectTypeMismatched += h, () => method.Enqueue(otherDrive));

            // After the mismatch the parameter count is unchanged, so nothing was imported.
            Assert.Equal(parameterCount, parameters.Count);

            // Drive.mmpx trace: parameter 100 comes as 40, x5 (skipped) and 50, so it keeps first
            // place with 50. Parameter 124 is read as -1, which becomes 65535 in 16 bits. 65536
            // for 20E does not fit 16 bits and is kept as Uint32. ZZZ and the header, section and
            // Servo; lines are skipped, leaving five parameters.
            Assert.True(Wait<bool>(h => method.ImportComplete += h, () => method.Enqueue(drive)));

            // A repeated parameter keeps its first place and takes the last value; lines that are
            // not a user parameter with a hexadecimal number and a whole value are skipped.
            Assert.Equal(new[] { "0100=50:Uint16", "0207=16:Uint16", "0124=65535:Uint16", "020E=65536:Uint32", "0604=1:Uint16" },
                parameters.Select(p => p.Parameter.ToString("X4") + "=" + p.Value + ":" + p.ParameterType));

            // A linear axis's file without the scale pitch (Pn282) still gives the settings after it.
            project.ActiveProject.AxisData.ConfigFlag.MotionType = LoadTypes.Linear;
            // The linear file sets only parameter 402 to 300, which must appear as the forward
            // torque limit.
            var linear = PathOf("Linear.mmpx");
            File.WriteAllLines(linear, new[] { "SERVO-TYPE,SGD7S-2R8A00A", "ServoControlType,1024", "UserPrm,402,300" });
            Assert.True(Wait<bool>(h => method.ImportComplete += h, () => method.Enqueue(linear)));
            Assert.Equal(300, project.ActiveProject.AxisData.Options.Limits.ForwardTorqueLimit);
        }

        #endregion

        #region Simulator driver

        [Fact]
        public void OnTheSimulator_ConnectPassesTheProductCheck_AndDownloadCompletes()
        {
            // The simulator driver needs no indexer at Address, so no StartIndexer call comes
            // first.
            Compose(typeof(SimulatorDriver));
            var download = Resolve<IDownloadMethod>();

            Assert.True(Connect());
            Assert.Equal(ConnectionStatuses.Connected, _Engine.ConnectionStatus);
            Assert.True(Wait<bool>(h => download.DownloadComplete += h, () => download.Enqueue(true, true)));

            // The simulator keeps no files, so an upload fails, reports it and leaves the
            // connection as it was.
            var upload = Resolve<IUploadMethod>();
            // After the failed upload the queue is drained, so anything the upload queued behind
            // its event has run before the connection status is checked.
            Assert.False(Wait<bool>(h => upload.FileUploadCompleted += h, () => upload.Enqueue(true, false)));
            WaitForQueuedMethods();
            Assert.Equal(ConnectionStatuses.Connected, _Engine.ConnectionStatus);

            // A new project drops the connection to the indexer.
            var newProject = Resolve<INewProjectMethod>();
            // Creating a project while connected must leave the engine Disconnected.
            Wait(h => newProject.NewProjectCreated += h, () => newProject.Enqueue(Tuple.Create(ControllerTypes.Sigma7, CommunicationTypes.EtherNetIp, LoadTypes.Rotary, VoltageTypes.Low_Voltage)));
            Assert.Equal(ConnectionStatuses.Disconnected, _Engine.ConnectionStatus);
        }

        #endregion

        #region Ethernet driver on the stand-in indexer

        [Fact]
        public void Connect_PassesTheProductCheck_AndDisconnectEndsTheConnection()
        {
            // The indexer must be listening before Compose, so the first connect finds it.
            StartIndexer();
            Compose(typeof(EthernetDriver));

            Assert.True(Connect());
            Assert.Equal(ConnectionStatuses.Connected, _Engine.ConnectionStatus);
            Assert.True(_Engine.HardwareConfiguration.CommunicationMatch);
            // The firmware version arrives after the connection is made, so it is polled rather
            // than read once.
            Assert.True(WaitFor(() => !string.IsNullOrEmpty(_Engine.ControllerFirmwareVersion)));

            Resolve<IDisconnectMethod>().Enqueue();
            WaitForQueuedMethods();

            Assert.Equal(ConnectionStatuses.Disconnected, _Engine.ConnectionStatus);
        }

        [Fact]
        public void Connect_FailsTheProductCheckOnAnotherIndexer_AndPassesOnceTheProjectIsReconfigured()
        {
            // The indexer is started with a model string that the Sigma 7 EtherNet/IP project does
            // not match, so the product check fails while the controller type still matches.
            StartIndexer("SGD7S-2R8AQ0A");
            var project = Compose(typeof(EthernetDriver));

            Assert.False(Connect());
            Assert.Equal(ConnectionStatuses.Disconnected, _Engine.ConnectionStatus);
            Assert.Equal(ControllerTypes.Sigma7, _Engine.HardwareConfiguration.Controller);
            Assert.False(_Engine.HardwareConfiguration.CommunicationMatch);

            // As the mismatch prompt does: reconfigure, then connect again.
            Resolve<IReconfigureProjectMethod>().Enqueue();
            Assert.True(Connect());
            // Reconfiguring adopts the communication type the indexer reported, which is what lets
            // the second connect pass.
            Assert.Equal(_Engine.HardwareConfiguration.Communication, project.ActiveProject.AxisData.ConfigFlag.CommunicationType);
        }

        [Fact]
        public void Download_SendsTheProjectToTheIndexer_AndUploadReadsItBack()
        {
            StartIndexer();
            // The controller program is halted, so it takes a new sequence table.
            _Indexer.SetVariable("@GV.IW_IsProgramHalted", true);
            var project = Compose(typeof(EthernetDriver));
            var sent = project.ActiveProject;
            sent.Properties.Customer = "Customer A";
            sent.AxisData.Units.LoadSettings.MachineCycle = 360;
            sent.AxisData.Options.SCurveSettings.UseSCurveFilter = true;
            sent.AxisData.Options.SCurveSettings.SCurveFilter = 3;
            sent.AxisData.Options.Limits.ForwardTorqueLimit = 250;
            var step = sent.SequenceData.Steps.Single(s => s.StepNumber == 5);
            FillStep(step);
            var download = Resolve<IDownloadMethod>();
            var upload = Resolve<IUploadMethod>();
            Assert.True(Connect());
            var sequenceTableResults = new List<bool>();
            // Collects each sequence table result; a correct download gives exactly one, and it is
            // true.
            _Engine.SequenceTableDownloaded += (sender, success) => sequenceTableResults.Add(success);

            Assert.True(Wait<bool>(h => download.DownloadComplete += h, () => download.Enqueue(true, true)));

            Assert.Equal(new[] { true }, sequenceTableResults);
            var sentParameters = Parameters(sent);
            var sentSteps = Steps(sent);
            // Both the sequence table and the axis configuration must be written as files on the
            // indexer.
            Assert.Contains(Indexer.SequenceTablePath, _Indexer.Files.Keys);
            Assert.Contains("/flash/config/startup/axis.xml", _Indexer.Files.Keys);

            // The local values are changed after the download, so the checks below pass only if
            // the upload overwrites them with what the indexer holds.
            sent.Properties.Customer = "Customer B";
            sent.AxisData.Units.LoadSettings.MachineCycle = 1;
            sent.AxisData.Options.Limits.ForwardTorqueLimit = 1;
            sent.Drive.DriveParameters.First().Value = 1;
            step.Move.Position = 0;
            step.Comments = string.Empty;

            Assert.True(Wait<bool>(h => upload.FileUploadCompleted += h, () => upload.Enqueue(true, true)));

            // ActiveProject is read again after the upload, so the checks cover a project that was
            // replaced as well as one that was changed in place.
            var read = project.ActiveProject;
            Assert.Equal("Customer A", read.Properties.Customer);
            Assert.Equal(360, read.AxisData.Units.LoadSettings.MachineCycle);
            Assert.True(read.AxisData.Options.SCurveSettings.UseSCurveFilter);
            Assert.Equal(3, read.AxisData.Options.SCurveSettings.SCurveFilter);
            Assert.Equal(250, read.AxisData.Options.Limits.ForwardTorqueLimit);
            Assert.Equal(sentParameters, Parameters(read));
            Assert.Equal(sentSteps, Steps(read));
        }

        /// <summary>
        /// Sorted by parameter number and formatted as hex number=value, so the comparison ignores
        /// the order the indexer returns them in. For example, parameter 0x121 with value 55 gives
        /// 0121=55.
        /// </summary>
        private static string[] Parameters(IProjectData project)
        {
            return project.Drive.DriveParameters.OrderBy(p => p.Parameter).Select(p => p.Parameter.ToString("X4") + "=" + p.Value).ToArray();
        }

        [Fact]
        public void CreateCurrentParam_ImportsTheIndexersDriveParameters()
        {
            StartIndexer();
            var project = Compose(typeof(EthernetDriver));
            // Parameter 0x121 is sent as 55, changed locally to 1, and must come back as 55, so
            // the value read from the indexer replaces the local one.
            var parameter = project.ActiveProject.Drive.DriveParameters.Single(p => p.Parameter == 0x121);
            parameter.Value = 55;
            var download = Resolve<IDownloadMethod>();
            var createCurrentParam = Resolve<ICreateCurrentParamMethod>();
            Assert.True(Connect());
            Assert.True(Wait<bool>(h => download.DownloadComplete += h, () => download.Enqueue(true, false)));
            parameter.Value = 1;

            Assert.True(Wait<bool>(h => createCurrentParam.ImportComplete += h, () => createCurrentParam.Enqueue()));

            Assert.Equal(55, project.ActiveProject.Drive.DriveParameters.Single(p => p.Parameter == 0x121).Value);
            Assert.Equal(ConnectionStatuses.Connected, _Engine.ConnectionStatus);
        }

        [Fact]
        public void PingTest_Of127001Passes()
        {
            // No indexer is started, because the ping needs only the host at Address to answer.
            Compose(typeof(EthernetDriver));
            var statuses = new List<PingTestStatuses>();
            _Engine.PropertyChanged += (sender, e) => { if (e.PropertyName == "PingStatus") statuses.Add(_Engine.PingStatus); };

            Resolve<IPingTestMethod>().Enqueue(Address);
            WaitForQueuedMethods();

            // The ping status moves through exactly three values and returns to NotTested when the
            // test ends.
            Assert.Equal(new[] { PingTestStatuses.InProgress, PingTestStatuses.Pass, PingTestStatuses.NotTested }, statuses.ToArray());
        }

        [Fact]
        public void SetIpSettingsThenReboot_TheIndexerComesBackWithTheProjectsSettings()
        {
            StartIndexer();
            var project = Compose(typeof(EthernetDriver));
            var settings = project.ActiveProject.AxisData.EthernetSettings;
            // The IP settings are put into the project before connecting; each SetIpSettings call
            // sends the setting for one port.
            settings.PortA.IPAddress = Address;
            settings.PortA.SubnetMask = "255.255.0.0";
            settings.PortB.IPAddress = "10.1.2.3";
            settings.PortB.SubnetMask = "255.255.255.0";
            settings.DefaultGateway = "10.1.2.254";
            Assert.True(Connect());
            var setIpSettings = Resolve<ISetIpSettingsMethod>();

            foreach (var port in new[] { IpSettingPorts.PortA, IpSettingPorts.PortB, IpSettingPorts.Gateway })
                setIpSettings.Enqueue(port);
            // The reboot is queued behind the three setting writes, so it runs only after all of
            // them.
            Resolve<IRebootIndexerMethod>().Enqueue();

            Assert.True(WaitFor(() => _Indexer.RebootCount == 1));
            // The engine gives the indexer 30 s to restart.
            WaitForQueuedMethods(60);
            // The reboot leaves the engine Disconnected, and only a new connection reads the
            // addresses back, which are polled until all five match.
            Assert.Equal(ConnectionStatuses.Disconnected, _Engine.ConnectionStatus);
            Assert.True(Connect());
            Assert.True(WaitFor(() => _Engine.PortAIpAddress == Address && _Engine.PortASubnetMask == "255.255.0.0"
                && _Engine.PortBIpAddress == "10.1.2.3" && _Engine.PortBSubnetMask == "255.255.255.0" && _Engine.DefaultGateway == "10.1.2.254"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void InstallArchive_CleanReplacesTheUserFiles_AddReplaceKeepsThem(bool clean)
        {
            StartIndexer();
            Compose(typeof(EthernetDriver));
            Assert.True(Connect());
            // A user file placed before the install tells a clean install, which removes it, from
            // add-replace, which keeps it.
            _Indexer.Files["/flash/user/data/Earlier.txt"] = new byte[] { 1 };
            var installClean = Resolve<IInstallArchiveCleanMethod>();
            var installAddReplace = Resolve<IInstallArchiveAddReplaceMethod>();
            // The clean install takes no path, while add-replace is given this archive from the
            // Archives folder beside the engine assembly.
            var archive = Path.Combine(Path.GetDirectoryName(typeof(IndexerEngine).Assembly.Location), "Archives", "SgmLgc7R_EIP_DefaultNew.zip");

            var installed = clean ? Wait<bool>(h => installClean.InstallComplete += h, () => installClean.Enqueue())
                : Wait<bool>(h => installAddReplace.InstallComplete += h, () => installAddReplace.Enqueue(archive));

            Assert.True(installed);
            Assert.True(_Indexer.Files.ContainsKey("/flash/placeholder.txt"));
            Assert.Equal(!clean, _Indexer.Files.ContainsKey("/flash/user/data/Earlier.txt"));
            // After either install, no file is left under /ramdisk/upload/.
            Assert.Empty(_Indexer.Files.Keys.Where(k => k.StartsWith("/ramdisk/upload/")));
            if (!clean)
            {
                // The indexer refuses a file it cannot unpack, and the install reports it.
                var notAnArchive = PathOf("NotAnArchive.zip");
                File.WriteAllText(notAnArchive, "text");
                Assert.False(Wait<bool>(h => installAddReplace.InstallComplete += h, () => installAddReplace.Enqueue(notAnArchive)));
            }
        }

        [Fact]
        public void ResetActiveAlarmsAndAlarmHistory_ClearTheIndexersAlarms()
        {
            StartIndexer();
            // Raised first, so the alarm reference that the read loop loads on start holds it.
            _Indexer.RaiseAlarm(0x1A2B, "AXIS1", "Overload");
            Compose(typeof(EthernetDriver));
            Assert.True(Connect());
            Assert.True(WaitFor(() => _Engine.TsActiveAlarms.Count == 1 && _Engine.TsAlarmHistory.Count == 1 && _Engine.IsAlarmActive));
            var active = _Engine.TsActiveAlarms.Single();
            // Code 0x1A2B is shown as eight hex digits, 00001A2B.
            Assert.Equal(new[] { "00001A2B", "AXIS1", "Overload" }, new[] { active.AlarmCode, active.AlarmSource, active.Description });
            Assert.Equal("00001A2B", _Engine.TsAlarmHistory.Single().AlarmCode);

            Resolve<IResetActiveAlarmsMethod>().Enqueue();
            Resolve<IResetAlarmHistoryMethod>().Enqueue();
            WaitForQueuedMethods();

            // The lists change only after the indexer is read again, so they are polled rather
            // than checked once the queue drains.
            Assert.True(WaitFor(() => _Engine.TsActiveAlarms.Count == 0 && _Engine.TsAlarmHistory.Count == 0 && !_Engine.IsAlarmActive));
        }

        #endregion

        /// <summary>
        /// Subscribes to the result event as the view model does, enqueues, and waits for the
        /// event; returns its argument.
        /// </summary>
        private static T Wait<T>(Action<EventHandler<T>> subscribe, Action enqueue, int seconds = 30)
        {
            // The result is set in the handler, on whatever thread raises the event, and read only
            // after the wait succeeds.
            var result = default(T);
            var raised = new ManualResetEventSlim();
            // The handler must be attached before enqueue; an event raised before subscription
            // would be missed, and the wait would fail after the timeout.
            subscribe((sender, e) => { result = e; raised.Set(); });
            enqueue();
            Assert.True(raised.Wait(TimeSpan.FromSeconds(seconds)), "The result event was not raised.");
            return result;
        }

        private static void Wait(Action<EventHandler> subscribe, Action enqueue)
        {
            // Wraps a plain EventHandler as EventHandler<EventArgs>, so events without a result
            // share the generic wait.
            Wait<EventArgs>(h => subscribe((sender, e) => h(sender, e)), enqueue);
        }

        /// <summary>
        /// For the methods without a result event: waits until the thread manager has run
        /// everything queued before.
        /// </summary>
        private void WaitForQueuedMethods(int seconds = 30)
        {
            var done = new ManualResetEventSlim();
            // The marker sets done when the thread manager runs it, which by the summary above is
            // after every earlier item.
            Resolve<IThreadManager>().Enqueue((parameter1, parameter2) => done.Set());
            Assert.True(done.Wait(TimeSpan.FromSeconds(seconds)), "The queued methods did not finish.");
        }
    }
}
