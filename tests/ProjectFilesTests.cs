using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using WelvaRel.Core.ProjectInfo;
using WelvaRel.FileManagement;
using WelvaRel.Info.FileManagement;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;
using WelvaRel.ProjectInfo.StepInfo;
using Xunit;

namespace WelvaRel.Tests
{
    public class ProjectFilesTests : IDisposable
    {
        private readonly string _Directory = Path.Combine(Path.GetTempPath(), "ProjectFilesTests_" + Guid.NewGuid().ToString("N"));

        /// <summary>The file management engine as 006 imports it.</summary>
        private static IEngineInfo Engine()
        {
            var container = new CompositionContainer(new AssemblyCatalog(typeof(WelvaRel.Modules.FileManagement.Engine.IEngine).Assembly));
            return container.GetExportedValue<IEngineInfo>();
        }

        private string PathOf(string fileName)
        {
            Directory.CreateDirectory(_Directory);
            return Path.Combine(_Directory, fileName);
        }

        public void Dispose()
        {
            if (Directory.Exists(_Directory))
                Directory.Delete(_Directory, true);
        }

        private static IProjectData NewRotaryProject(IEngineInfo engine)
        {
            return engine.NewProject(ControllerTypes.Sigma7, CommunicationTypes.EtherNetIp, LoadTypes.Rotary, VoltageTypes.Low_Voltage);
        }

        [Theory]
        [InlineData(LoadTypes.Rotary)]
        [InlineData(LoadTypes.Linear)]
        public void NewProject_HasStepsFlagsDriveParametersAndUnitDefaults(LoadTypes motionType)
        {
            var project = Engine().NewProject(ControllerTypes.Sigma7, CommunicationTypes.EtherNetIp, motionType, VoltageTypes.Volt400);

            Assert.Equal(Enumerable.Range(1, 200), project.SequenceData.Steps.Select(s => s.StepNumber));
            Assert.Equal(Enumerable.Range(1, 90), project.FlagReference.Select(f => f.Number));
            Assert.Equal(motionType, project.AxisData.ConfigFlag.MotionType);
            Assert.Equal(VoltageTypes.Volt400, project.Drive.VoltageType);
            Assert.False(project.AxisData.ExternalEncoder.EnableExternalEncoder);
            var codes = project.Drive.DriveParameters.Select(p => p.Parameter).ToList();
            Assert.Equal(codes.Count, codes.Distinct().Count());
            Assert.Equal(DriveParameterTypes.Uint32, project.Drive.DriveParameters.Single(p => p.Parameter == 0x20E).ParameterType);
            if (motionType == LoadTypes.Linear)
            {
                Assert.Contains(0x080u, codes);
                Assert.DoesNotContain(0x20Au, codes);
                Assert.Equal(DistanceUnits.MILLIMETER, project.AxisData.Units.DistanceUnit);
                Assert.Equal(SerialResolutionTypes.Bits20, project.AxisData.Options.EncoderSettings.SerialResolution);
                Assert.False(project.AxisData.Options.EncoderSettings.MotorBrakeEnabled);
                Assert.True(project.AxisData.Options.Limits.UseForceLimits);
            }
            else
            {
                Assert.Contains(0x20Au, codes);
                Assert.DoesNotContain(0x080u, codes);
                Assert.Equal(DistanceUnits.FractionalTurns, project.AxisData.Units.DistanceUnit);
                Assert.True(project.AxisData.Options.EncoderSettings.MotorBrakeEnabled);
            }
        }

        [Fact]
        public void SaveThenOpen_GivesTheSameProjectFromVersion2Xml()
        {
            var engine = Engine();
            var project = NewRotaryProject(engine);
            project.ProjectFile = PathOf(Path.Combine("sub", "cell.lwx"));
            project.SequenceData.Steps[4].Move.Position = 12.5;
            project.SequenceData.Steps[4].PreMove.WaitFlag.State = FlagStates.Negated;
            project.FlagReference[2].Description = "clamp";
            project.Drive.DriveParameters.First().Value = 77;

            engine.SaveActiveProject(project);

            var text = File.ReadAllText(project.ProjectFile);
            Assert.Contains("<FileVersion>2</FileVersion>", text);
            using (var reader = new StringReader(text))
                Assert.IsType<ProjectData>(new XmlSerializer(typeof(ProjectData)).Deserialize(reader));

            int version;
            var opened = engine.OpenProject(project.ProjectFile, out version);
            Assert.Equal(2, version);
            Assert.Equal(project.ProjectFile, opened.ProjectFile);
            Assert.Equal(engine.ConvertProjectToXml(project), engine.ConvertProjectToXml(opened));
            Assert.Equal(FlagStates.Negated, opened.SequenceData.Steps[4].PreMove.WaitFlag.State);
        }

        [Fact]
        public void OpenVersion1File_IsUpgradedAndMovedToLwx()
        {
            var oldProject = new ProjectDataV1();
            oldProject.ProjectFile = PathOf("old.lwp");
            oldProject.LastConnectedIpAddress = "127.0.0.1";
            oldProject.SequenceData.Steps.Add(new StepData(1) { Comments = "first" });
            using (var writer = new StreamWriter(oldProject.ProjectFile))
                new XmlSerializer(typeof(ProjectDataV1)).Serialize(writer, oldProject);
            Assert.DoesNotContain("FileVersion", File.ReadAllText(oldProject.ProjectFile));

            int version;
            var opened = Engine().OpenProject(oldProject.ProjectFile, out version);

            Assert.Equal(1, version);
            Assert.Equal(2, opened.FileVersion);
            Assert.Equal(PathOf("old.lwx"), opened.ProjectFile);
            Assert.Equal("127.0.0.1", opened.LastConnectedIpAddress);
            Assert.Equal("first", opened.SequenceData.Steps.Single().Comments);
            Assert.Equal(ControllerTypes.Indexer, opened.AxisData.ConfigFlag.ControllerType);
        }

        [Fact]
        public void OpenNewerFileVersion_IsRefused()
        {
            var engine = Engine();
            var xml = engine.ConvertProjectToXml(NewRotaryProject(engine)).Replace("<FileVersion>2</FileVersion>", "<FileVersion>3</FileVersion>");
            File.WriteAllText(PathOf("newer.lwx"), xml);

            int version;
            var error = Assert.Throws<InvalidFileVersionException>(() => engine.OpenProject(PathOf("newer.lwx"), out version));
            Assert.Equal(3, error.Version);
            Assert.Equal(3, Assert.Throws<InvalidFileVersionException>(() => engine.ConvertXmlToProject(xml)).Version);
        }

        [Fact]
        public void PasteStepCopiesAStep_ClearStepEmptiesIt()
        {
            var engine = Engine();
            var project = NewRotaryProject(engine);
            var source = project.SequenceData.Steps[0];
            source.Move.MoveType = MoveTypes.Incremental;
            source.Move.Position = 90;
            source.Move.Speed = 10;
            source.Move.MoveDirection = MoveDirections.ClockwisePosition;
            source.PreMove.SetFlag.EnableFlag = true;
            source.PreMove.SetFlag.Number = 7;
            source.PreMove.SetFlag.State = FlagStates.High;
            source.PostMove.EnableTimeDelay = true;
            source.PostMove.TimeDelay = 250;
            source.Branching.JumpBranchFlag.Number = 12;
            source.Branching.NextTrueStepNumber = 5;
            source.Branching.NextFalseStepNumber = 6;
            source.Comments = "index";

            engine.PasteStep(project, source, 3);

            var target = project.SequenceData.Steps.Single(s => s.StepNumber == 3);
            Assert.Equal(MoveTypes.Incremental, target.Move.MoveType);
            Assert.Equal(90, target.Move.Position);
            Assert.Equal(10, target.Move.Speed);
            Assert.Equal(MoveDirections.ClockwisePosition, target.Move.MoveDirection);
            Assert.Equal(7, target.PreMove.SetFlag.Number);
            Assert.Equal(FlagStates.High, target.PreMove.SetFlag.State);
            Assert.Equal(250, target.PostMove.TimeDelay);
            Assert.Equal(12, target.Branching.JumpBranchFlag.Number);
            Assert.Equal(5, target.Branching.NextTrueStepNumber);
            Assert.Equal(6, target.Branching.NextFalseStepNumber);
            Assert.Equal("index", target.Comments);
            Assert.NotSame(source.Move, target.Move);

            engine.ClearStep(project, target);

            var blank = new StepData(3);
            Assert.Equal(blank.Move.MoveType, target.Move.MoveType);
            Assert.Equal(0, target.Move.Position);
            Assert.Equal(blank.PreMove.SetFlag.Number, target.PreMove.SetFlag.Number);
            Assert.False(target.PostMove.EnableTimeDelay);
            Assert.Equal(0, target.Branching.NextTrueStepNumber);
            Assert.Equal(string.Empty, target.Comments);
            Assert.Equal(90, source.Move.Position);
        }

        [Fact]
        public void ProjectToXmlAndBack_GivesTheSameProject()
        {
            var engine = Engine();
            var project = engine.NewProject(ControllerTypes.Sigma5, CommunicationTypes.MechatrolinkIII, LoadTypes.Linear, VoltageTypes.Low_Voltage);
            project.AxisData.EthernetSettings.PortA.IPAddress = "127.0.0.1";
            project.AxisData.Options.TuningSettings.LoadLevel = LoadLevels.Heavy;

            var xml = engine.ConvertProjectToXml(project);
            var copy = engine.ConvertXmlToProject(xml);

            Assert.Equal(xml, engine.ConvertProjectToXml(copy));
            Assert.Equal(ControllerTypes.Sigma5, copy.AxisData.ConfigFlag.ControllerType);
            Assert.Equal(LoadLevels.Heavy, copy.AxisData.Options.TuningSettings.LoadLevel);
            Assert.Equal(project.Drive.DriveParameters.Count, copy.Drive.DriveParameters.Count);
        }

        [Fact]
        public void ReadSigmaWinPlusFile_ReadsUserParameters()
        {
            var file = PathOf("drive.mmpx");
            File.WriteAllLines(file, new[]
            {
                "[Servo]",
                "Servo;39,UserPrm,000,1",
                "UserPrm,207,16",
                "UserPrm,124,-1,1",
                "UserPrm,20E,65536",
                "UserPrm,ZZZ,12",
                "UserPrm,604,1",
                "UserPrm,100,x5",
            });

            var parameters = Engine().ReadSigmaWinPlusFile(file).ToList();

            Assert.Equal<uint>(new uint[] { 0x207, 0x124, 0x20E }, parameters.Select(p => p.Parameter));
            Assert.Equal<int>(new[] { 16, 65535, 65536 }, parameters.Select(p => p.Value));
            Assert.Equal("Uint16 Uint16 Uint32", string.Join(" ", parameters.Select(p => p.ParameterType)));
        }

        [Fact]
        public void CheckFileProjectCompatibility_ComparesControllerVoltageAndMotion()
        {
            var file = PathOf("drive.mmpx");
            File.WriteAllLines(file, new[] { "SERVO-TYPE,SGD7S-2R8A00A", "ServoControlType,2048" });
            var engine = Engine();

            Assert.True(engine.CheckFileProjectCompatibility(file, new ConfigFlag(ControllerTypes.Sigma7, CommunicationTypes.EtherNetIp, LoadTypes.Rotary, VoltageTypes.Low_Voltage)));
            Assert.False(engine.CheckFileProjectCompatibility(file, new ConfigFlag(ControllerTypes.Sigma7, CommunicationTypes.EtherNetIp, LoadTypes.Linear, VoltageTypes.Low_Voltage)));
            Assert.False(engine.CheckFileProjectCompatibility(file, new ConfigFlag(ControllerTypes.Sigma7, CommunicationTypes.EtherNetIp, LoadTypes.Rotary, VoltageTypes.Volt400)));
            Assert.False(engine.CheckFileProjectCompatibility(file, new ConfigFlag(ControllerTypes.Sigma5, CommunicationTypes.EtherNetIp, LoadTypes.Rotary, VoltageTypes.Low_Voltage)));
        }

        [Fact]
        public void OpeningProjects_PutsTheNewestFirstAndKeepsEight()
        {
            var container = new CompositionContainer(new TypeCatalog(typeof(Project)));
            var project = container.GetExportedValue<IProject>();
            var files = Enumerable.Range(1, 10).Select(i => PathOf("p" + i + ".lwx")).ToList();

            foreach (var file in files)
                project.SetActiveProject(new ProjectData { ProjectFile = file });
            project.SetActiveProject(new ProjectData { ProjectFile = files[4] });

            var expected = new[] { files[4], files[9], files[8], files[7], files[6], files[5], files[3], files[2] };
            Assert.Equal(expected, project.RecentProjects.OrderBy(r => r.Position).Select(r => r.FilePath));
            Assert.Equal(Enumerable.Range(1, 8), project.RecentProjects.Select(r => r.Position));
            Assert.Equal(files[4], project.ActiveProject.ProjectFile);

            var restarted = new Project();
            Assert.Equal(expected, restarted.RecentProjects.Select(r => r.FilePath));
        }
    }
}
