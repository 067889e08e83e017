using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using GaltaLix.Events;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;
using WelvaRel.ProjectInfo.StepInfo;

namespace WelvaRel.Modules.IndexerCommunication.Engine
{
	/// <summary>
	/// Writes the files the engine sends to the indexer, each in the form that
	/// <see cref="ReadFileFunctionality"/> reads back, and returns where it wrote them.
	/// </summary>
	public class SendFileFunctionality : NotifyPropertyChanged
	{
		/// <summary>
		/// The flag, move and direction codes of the sequence table and the files folder rule.
		/// </summary>
		private readonly ReadFileFunctionality readFileFunctionality = new ReadFileFunctionality();

		/// <summary>
		/// Writes axis.xml: the load type and machine cycle, the S-curve filter and the external
		/// encoder. A pulse train multiplies the encoder's counts, as the indexer counts edges.
		/// </summary>
		public string GenerateAxisXml(IProjectData projectData)
		{
			var units = projectData.AxisData.Units;
			var axis = new XElement("axis");
			if(units.LoadType == LoadTypes.SoftLimits)
				axis.Add(new XElement("softLimits"));
			else if(units.LoadType == LoadTypes.ContinuousStops)
				axis.Add(WrapElement(units.LoadSettings.MachineCycle));

			if(projectData.AxisData.Options.SCurveSettings.UseSCurveFilter)
				axis.Add(new XElement("filterList", new XElement("filter", new XElement("movingAverageFilter",
					new XElement("timeconstant", projectData.AxisData.Options.SCurveSettings.SCurveFilter)))));

			var axisList = new XElement("axisList", axis);
			var encoder = projectData.AxisData.ExternalEncoder;
			if(encoder.EnableExternalEncoder)
			{
				string mode;
				var multiplier = 1;
				switch(encoder.PulseTrainType)
				{
					case EncoderPulseTrainTypes.Quadrature2:
						mode = "quadrature_x2";
						multiplier = 2;
						break;
					case EncoderPulseTrainTypes.PulseDirX1:
						mode = "pulse_dir_x1";
						break;
					case EncoderPulseTrainTypes.PulseDirX2:
						mode = "pulse_dir_x2";
						multiplier = 2;
						break;
					case EncoderPulseTrainTypes.AddSubtractX1:
						mode = "add_subtract_x1";
						break;
					case EncoderPulseTrainTypes.AddSubtractX2:
						mode = "add_subtract_x2";
						multiplier = 2;
						break;
					default:
						mode = "quadrature_x4";
						multiplier = 4;
						break;
				}

				var externalAxis = new XElement("externalAxis", new XElement("lioExtEncoder",
					new XElement("pulseCountMode", mode),
					new XElement("resolution", encoder.CountsPerRevolution * multiplier),
					new XElement("invertPhaseB", encoder.EncoderDirection == MotorDirections.Reverse ? "true" : "false")));
				if(encoder.LoadType == LoadTypes.ContinuousStops)
					externalAxis.Add(WrapElement(encoder.Load.MachineCycle));
				axisList.Add(externalAxis);
			}

			return Save(projectData.ProjectFile, "axis.xml", new XElement("axisInfo", axisList));
		}

		/// <summary>
		/// Writes userdata.xml from the project's properties; the indexer keeps it for the user.
		/// </summary>
		public string GenerateUserDataXml(IProjectData projectData)
		{
			var properties = projectData.Properties;
			return Save(projectData.ProjectFile, "userdata.xml", new XElement("userData",
				new XElement("projectName", properties.ProjectName),
				new XElement("customer", properties.Customer),
				new XElement("engineer", properties.Engineer),
				new XElement("version", properties.Version),
				new XElement("notes", properties.Notes)));
		}

		/// <summary>
		/// Writes Axis1DrivePn.XML: one param (pn, value, type) per drive parameter of the project.
		/// </summary>
		public string GenerateDriveParameterXml(IProjectData projectData)
		{
			return Save(projectData.ProjectFile, "Axis1DrivePn.XML", new XElement("driveParameters",
				projectData.Drive.DriveParameters.Select(dp => new XElement("param",
					new XElement("pn", dp.Parameter),
					new XElement("value", dp.Value),
					new XElement("type", dp.ParameterType)))));
		}

		/// <summary>
		/// Writes SeqTbl.csv, one line of 22 columns per step in the order ParseSequenceTable reads
		/// them, and SeqTblBinary.bin, the same values as 64 bit floats, row by row. A disabled flag
		/// or time delay is written as 0. Returns the folder holding both files.
		/// </summary>
		public string GenerateSequenceTableCsv(IProjectData projectData)
		{
			var rows = projectData.SequenceData.Steps.Select(step => new[]
			{
				step.StepNumber,
				FlagNumber(step.PreMove.WaitFlag),
				FlagState(step.PreMove.WaitFlag),
				FlagNumber(step.PreMove.SetFlag),
				FlagState(step.PreMove.SetFlag),
				double.Parse(readFileFunctionality.ConvertMoveTypeToIntString(step.Move.MoveType)),
				step.Move.Acceleration,
				step.Move.Deceleration,
				step.Move.Speed,
				step.Move.Position,
				double.Parse(readFileFunctionality.ConvertMoveDirectionToIntString(step.Move.MoveDirection)),
				step.Move.RegistrationSpeed,
				step.Move.RegistrationPosition,
				FlagNumber(step.PostMove.SetFlag),
				FlagState(step.PostMove.SetFlag),
				FlagNumber(step.PostMove.WaitFlag),
				FlagState(step.PostMove.WaitFlag),
				step.PostMove.EnableTimeDelay ? step.PostMove.TimeDelay : 0,
				FlagNumber(step.Branching.JumpBranchFlag),
				FlagState(step.Branching.JumpBranchFlag),
				step.Branching.NextTrueStepNumber,
				step.Branching.NextFalseStepNumber
			}).ToList();

			var folder = CreateSendFilesFolder(projectData.ProjectFile);
			File.WriteAllLines(folder + "SeqTbl.csv",
				rows.Select(row => string.Join(",", row.Select(value => value.ToString(CultureInfo.InvariantCulture)))));
			using(var writer = new BinaryWriter(File.Create(folder + "SeqTblBinary.bin")))
			{
				foreach(var value in rows.SelectMany(row => row))
					writer.Write(value);
			}

			return folder.TrimEnd('/');
		}

		/// <summary>
		/// Writes Comment.txt: the project XML, from which the comments and axis settings are read
		/// back after an upload.
		/// </summary>
		public string GenerateCommentFile(string projectXml, string projectFile)
		{
			var path = CreateSendFilesFolder(projectFile) + "Comment.txt";
			File.WriteAllText(path, projectXml);
			return path;
		}

		/// <summary>
		/// Writes CurrentConfiguration.txt: the project's name, its communication type and VffOn or
		/// VffOff for the velocity feed forward.
		/// </summary>
		public string GenerateCurrentConfigurationFile(IProjectData projectData)
		{
			var path = CreateSendFilesFolder(projectData.ProjectFile) + "CurrentConfiguration.txt";
			File.WriteAllText(path, string.Join(",", projectData.ProjectName, projectData.AxisData.ConfigFlag.CommunicationType,
				projectData.AxisData.Options.TuningSettings.UseVelocityFeedForward ? "VffOn" : "VffOff"));
			return path;
		}

		/// <summary>
		/// The ReadFiles folder rule, with SendFiles in place of ReadFiles.
		/// </summary>
		private string CreateSendFilesFolder(string fullPath)
		{
			return readFileFunctionality.CreateReadFilesFolder(fullPath, "SendFiles");
		}

		private string Save(string projectFile, string fileName, XElement root)
		{
			var path = CreateSendFilesFolder(projectFile) + fileName;
			new XDocument(new XDeclaration("1.0", "utf-8", null), root).Save(path);
			return path;
		}

		private static XElement WrapElement(object machineCycle)
		{
			return new XElement("continuousWrap", new XElement("range", new XElement("asymmetric", new XElement("max", machineCycle))));
		}

		private static double FlagNumber(IProjectFlag flag)
		{
			return flag.EnableFlag ? flag.Number : 0;
		}

		private double FlagState(IProjectFlag flag)
		{
			return double.Parse(readFileFunctionality.ConvertFlagStateToIntString(flag.State));
		}
	}
}
