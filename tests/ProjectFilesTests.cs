/*
 * Tests the file management engine's project files and the Project part's recent-projects list.
 * The tests check what a new project holds for each motion type and that save and reopen give the
 * same project as version 2 XML. They also check that a truncated file is refused and that a drive
 * file is compared against a project's configuration. The class belongs to a named xUnit
 * collection, so it does not run in parallel with other classes in that collection.
 */
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using WelvaRel.Core.ProjectInfo;
using WelvaRel.Modules.FileManagement.Engine.ProjectInfo;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;
using WelvaRel.ProjectInfo.StepInfo;
using Xunit;

namespace WelvaRel.Tests
{
    /// <summary>
    /// The recent-projects test relies on this serial running, since a new Project reads back the
    /// list the previous instance kept.
    /// </summary>
    [Collection("Stand-in indexer ports and user settings")]
    public class ProjectFilesTests : ProjectFolderTests
    {
        [Theory]
        [InlineData(LoadTypes.Rotary)]
        [InlineData(LoadTypes.Linear)]
        public void NewProject_HasStepsFlagsDriveParametersAndUnitDefaults(LoadTypes motionType)
        {
            var project = _Files.NewProject(ControllerTypes.Sigma7, CommunicationTypes.EtherNetIp, motionType, VoltageTypes.Volt400);

            // Steps are numbered 1 to 200 and flags 1 to 90, in order.
            Assert.Equal(Enumerable.Range(1, 200), project.SequenceData.Steps.Select(s => s.StepNumber));
            Assert.Equal(Enumerable.Range(1, 90), project.FlagReference.Select(f => f.Number));
            Assert.Equal(motionType, project.AxisData.ConfigFlag.MotionType);
            Assert.Equal(VoltageTypes.Volt400, project.Drive.VoltageType);
            Assert.False(project.AxisData.ExternalEncoder.EnableExternalEncoder);
            var codes = project.Drive.DriveParameters.Select(p => p.Parameter).ToList();
            // No drive parameter code appears twice.
            Assert.Equal(codes.Count, codes.Distinct().Count());
            Assert.Equal(DriveParameterTypes.Uint32, project.Drive.DriveParameters.Single(p => p.Parameter == 0x20E).ParameterType);
            // Linear and rotary projects take different parameter sets and different unit, encoder
            // and brake defaults; each of the two codes is checked as present for one motion type
            // and absent for the other.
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
            // The subfolder does not exist yet, so saving must create it.
            project.ProjectFile = PathOf(Path.Combine("sub", "cell.lwx"));
            project.SequenceData.Steps[4].Move.Position = 12.5;
            // This flag state is checked again on its own after reopening, besides the full XML
            // comparison.
            project.SequenceData.Steps[4].PreMove.WaitFlag.State = FlagStates.Negated;
            project.FlagReference[2].Description = "clamp";
            project.Drive.DriveParameters.First().Value = 77;

            _Files.SaveActiveProject(project);

            var text = File.ReadAllText(project.ProjectFile);
            Assert.Contains("<FileVersion>2</FileVersion>", text);
            // The saved text must deserialize directly into ProjectData with a plain
            // XmlSerializer.
            using (var reader = new StringReader(text))
                Assert.IsType<ProjectData>(new XmlSerializer(typeof(ProjectData)).Deserialize(reader));

            int version;
            var opened = _Files.OpenProject(project.ProjectFile, out version);
            Assert.Equal(2, version);
            Assert.Equal(project.ProjectFile, opened.ProjectFile);
            // Comparing the XML of both projects checks every serialized field at once, including
            // the edits made above.
            Assert.Equal(_Files.ConvertProjectToXml(project), _Files.ConvertProjectToXml(opened));
            Assert.Equal(FlagStates.Negated, opened.SequenceData.Steps[4].PreMove.WaitFlag.State);

            // A file cut short is refused, not opened as a default project under its path.
            File.WriteAllText(project.ProjectFile, text.Substring(0, text.Length / 2));
            Assert.Throws<WelvaRel.FileManagement.InvalidFileVersionException>(() => _Files.OpenProject(project.ProjectFile, out version));
        }

        [Fact]
        public void CheckFileProjectCompatibility_ComparesControllerVoltageAndMotion()
        {
            var file = PathOf("drive.mmpx");
            // A two-line drive file, compared below against four configurations.
            File.WriteAllLines(file, new[] { "SERVO-TYPE,SGD7S-2R8A00A", "ServoControlType,2048" });

            // Only the first configuration passes; each of the others changes just one of motion,
            // voltage or controller from it.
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
            // Reopening p5 must move it to the front instead of adding it a second time.
            project.SetActiveProject(new ProjectData { ProjectFile = files[4] });

            // Ten opens keep the newest eight, p10 down to p3; reopening p5 moves it to the front
            // and shifts the rest down, so p4 and p3 stay at the end.
            var expected = new[] { files[4], files[9], files[8], files[7], files[6], files[5], files[3], files[2] };
            Assert.Equal(expected, project.RecentProjects.OrderBy(r => r.Position).Select(r => r.FilePath));
            // Positions run 1 to 8 in list order.
            Assert.Equal(Enumerable.Range(1, 8), project.RecentProjects.Select(r => r.Position));
            Assert.Equal(files[4], project.ActiveProject.ProjectFile);

            // A new Project instance reads back the same list in the same order, so the list
            // outlives the instance that kept it.
            var restarted = new Project();
            Assert.Equal(expected, restarted.RecentProjects.Select(r => r.FilePath));
        }
    }
}
