using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using WelvaRel.Core.ProjectInfo;
using WelvaRel.FileManagement;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo.Versioning.Version1;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;
using WelvaRel.ProjectInfo.StepInfo;
using Xunit;

namespace WelvaRel.Tests
{
    [Collection("Stand-in indexer ports and user settings")]
    public class ProjectFilesTests : ProjectFolderTests
    {
        [Theory]
        [InlineData(LoadTypes.Rotary)]
        [InlineData(LoadTypes.Linear)]
        public void NewProject_HasStepsFlagsDriveParametersAndUnitDefaults(LoadTypes motionType)
        {
            var project = _Files.NewProject(ControllerTypes.Sigma7, CommunicationTypes.EtherNetIp, motionType, VoltageTypes.Volt400);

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
            var project = NewProject();
            project.ProjectFile = PathOf(Path.Combine("sub", "cell.lwx"));
            project.SequenceData.Steps[4].Move.Position = 12.5;
            project.SequenceData.Steps[4].PreMove.WaitFlag.State = FlagStates.Negated;
            project.FlagReference[2].Description = "clamp";
            project.Drive.DriveParameters.First().Value = 77;

            _Files.SaveActiveProject(project);

            var text = File.ReadAllText(project.ProjectFile);
            Assert.Contains("<FileVersion>2</FileVersion>", text);
            using (var reader = new StringReader(text))
                Assert.IsType<ProjectData>(new XmlSerializer(typeof(ProjectData)).Deserialize(reader));

            int version;
            var opened = _Files.OpenProject(project.ProjectFile, out version);
            Assert.Equal(2, version);
            Assert.Equal(project.ProjectFile, opened.ProjectFile);
            Assert.Equal(_Files.ConvertProjectToXml(project), _Files.ConvertProjectToXml(opened));
            Assert.Equal(FlagStates.Negated, opened.SequenceData.Steps[4].PreMove.WaitFlag.State);
        }

        [Fact]
        public void OpenVersion1File_IsUpgradedAndMovedToLwx()
        {
            var oldProject = new ProjectDataV1();
            oldProject.ProjectFile = PathOf("old.lwp");
            oldProject.LastConnectedIpAddress = "127.0.0.1";
            oldProject.SequenceData.Steps.Add(new StepData(1) { Comments = "first" });
            oldProject.AxisData.Options.SerialResolution = SerialResolutionTypes.TWELVEBIT;
            using (var writer = new StreamWriter(oldProject.ProjectFile))
                new XmlSerializer(typeof(ProjectDataV1)).Serialize(writer, oldProject);
            Assert.DoesNotContain("FileVersion", File.ReadAllText(oldProject.ProjectFile));

            int version;
            var opened = _Files.OpenProject(oldProject.ProjectFile, out version);

            Assert.Equal(1, version);
            Assert.Equal(2, opened.FileVersion);
            Assert.Equal(PathOf("old.lwx"), opened.ProjectFile);
            Assert.Equal("127.0.0.1", opened.LastConnectedIpAddress);
            Assert.Equal("first", opened.SequenceData.Steps.Single().Comments);
            Assert.Equal(ControllerTypes.Indexer, opened.AxisData.ConfigFlag.ControllerType);
            Assert.Equal(SerialResolutionTypes.TWELVEBIT, opened.AxisData.Options.EncoderSettings.SerialResolution);
        }

        [Fact]
        public void OpenNewerFileVersion_IsRefused()
        {
            var xml = _Files.ConvertProjectToXml(NewProject()).Replace("<FileVersion>2</FileVersion>", "<FileVersion>3</FileVersion>");
            File.WriteAllText(PathOf("newer.lwx"), xml);

            int version;
            var error = Assert.Throws<InvalidFileVersionException>(() => _Files.OpenProject(PathOf("newer.lwx"), out version));
            Assert.Equal(3, error.Version);
            Assert.Equal(3, Assert.Throws<InvalidFileVersionException>(() => _Files.ConvertXmlToProject(xml)).Version);
        }

        [Fact]
        public void PasteStepCopiesAStep_ClearStepEmptiesIt()
        {
            var project = NewProject();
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
            source.Branching.JumpBranchFlag.EnableFlag = true;
            source.Branching.JumpBranchFlag.Number = 12;
            source.Branching.NextTrueStepNumber = 5;
            source.Branching.NextFalseStepNumber = 6;
            source.Comments = "index";

            _Files.PasteStep(project, source, 3);

            var target = project.SequenceData.Steps.Single(s => s.StepNumber == 3);
            Assert.Equal(StepFields(source), StepFields(target));
            Assert.NotSame(source.Move, target.Move);

            _Files.ClearStep(project, target);

            Assert.Equal(StepFields(new StepData(3)), StepFields(target));
            Assert.Equal(90, source.Move.Position);
        }

        [Fact]
        public void ProjectToXmlAndBack_GivesTheSameProject()
        {
            var project = _Files.NewProject(ControllerTypes.Sigma5, CommunicationTypes.MechatrolinkIII, LoadTypes.Linear, VoltageTypes.Low_Voltage);
            project.AxisData.EthernetSettings.PortA.IPAddress = "127.0.0.1";
            project.AxisData.Options.TuningSettings.LoadLevel = LoadLevels.Heavy;

            var xml = _Files.ConvertProjectToXml(project);
            var copy = _Files.ConvertXmlToProject(xml);

            Assert.Equal(xml, _Files.ConvertProjectToXml(copy));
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

            var parameters = _Files.ReadSigmaWinPlusFile(file).ToList();

            Assert.Equal<uint>(new uint[] { 0x207, 0x124, 0x20E }, parameters.Select(p => p.Parameter));
            Assert.Equal<int>(new[] { 16, 65535, 65536 }, parameters.Select(p => p.Value));
            Assert.Equal("Uint16 Uint16 Uint32", string.Join(" ", parameters.Select(p => p.ParameterType)));
        }

        [Fact]
        public void CheckFileProjectCompatibility_ComparesControllerVoltageAndMotion()
        {
            var file = PathOf("drive.mmpx");
            File.WriteAllLines(file, new[] { "SERVO-TYPE,SGD7S-2R8A00A", "ServoControlType,2048" });

            Assert.True(_Files.CheckFileProjectCompatibility(file, new ConfigFlag(ControllerTypes.Sigma7, CommunicationTypes.EtherNetIp, LoadTypes.Rotary, VoltageTypes.Low_Voltage)));
            Assert.False(_Files.CheckFileProjectCompatibility(file, new ConfigFlag(ControllerTypes.Sigma7, CommunicationTypes.EtherNetIp, LoadTypes.Linear, VoltageTypes.Low_Voltage)));
            Assert.False(_Files.CheckFileProjectCompatibility(file, new ConfigFlag(ControllerTypes.Sigma7, CommunicationTypes.EtherNetIp, LoadTypes.Rotary, VoltageTypes.Volt400)));
            Assert.False(_Files.CheckFileProjectCompatibility(file, new ConfigFlag(ControllerTypes.Sigma5, CommunicationTypes.EtherNetIp, LoadTypes.Rotary, VoltageTypes.Low_Voltage)));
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
