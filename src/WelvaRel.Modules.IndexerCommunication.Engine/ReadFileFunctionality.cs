/*
 * Reads files that the indexer produced back into the project model: an axis XML file, a drive
 * parameter XML file, a comma-separated sequence table and an XML file of step comments. It also
 * has helpers that create the output folder and write a text file. Each parser takes a path and
 * the project or sequence data to update, and changes only what the file supplies; most settings
 * absent from the file keep their current values. Parsers return false when the file does not
 * exist. Converter methods turn flag states, move types and move directions into numeric strings,
 * and two range checks bound flag and step numbers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using GaltaLix.Events;
using GaltaLix.Logging;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;
using WelvaRel.ProjectInfo.StepInfo;

namespace WelvaRel.Modules.IndexerCommunication.Engine
{
	/// <summary>
	/// Declares no fields of its own; every method here works only on its arguments and the file
	/// system.
	/// </summary>
	public class ReadFileFunctionality : NotifyPropertyChanged
	{
		public string CreateReadFilesFolder(string fullPath, string folderName = "ReadFiles")
		{
			// Keeps the path up to the first ".lwx" and then adds the folder name, so
			// "C:\Jobs\Cell.lwx" with the default gives "C:\Jobs\Cell/ReadFiles/". A null or empty
			// path uses a fixed folder under the public documents directory instead.
			var outputFilePath = !string.IsNullOrEmpty(fullPath) ? fullPath.Remove(fullPath.IndexOf(".lwx", StringComparison.Ordinal)) : "C:\\Users\\Public\\Documents\\WelvaRel\\Untitled";
			outputFilePath += "/" + folderName + "/";
			// CreateDirectory also creates any missing parent folders. The returned path ends with
			// a slash, so a file name can be appended directly.
			if(!Directory.Exists(outputFilePath))
				Directory.CreateDirectory(outputFilePath);

			return outputFilePath;
		}

		/// <summary>
		/// Replaces any existing file with exactly fileText. Only IOException is caught, logged and
		/// turned into false; other exception types reach the caller.
		/// </summary>
		public bool SaveReadFile(string outputFilePath, string fileText)
		{
			try
			{
				if(File.Exists(outputFilePath))
					File.Delete(outputFilePath);

				// Create returns an open stream that must be closed before AppendAllText can open
				// the file again. The result is an empty file that the append then fills.
				File.Create(outputFilePath).Close();
				File.AppendAllText(outputFilePath, fileText);

				return true;
			}
			catch(IOException ex)
			{
				EventLog.LogError("Error accessing the file: {0}", ex.ToString());

				return false;
			}
		}

		/// <summary>
		/// Updates axis settings from an axis XML file. Each XPath query returns only the first
		/// matching node in document order, so with several axis elements only the first one's
		/// settings are read. Returns false only when the file is missing; load or parse errors
		/// from XmlDocument are not caught here.
		/// </summary>
		public bool ParseAxisXml(string fullPath, IProjectData projectData)
		{
			if(!File.Exists(fullPath))
				return false;

			var axisFile = new XmlDocument();
			// With no resolver, the load does not fetch external entities or DTDs that the
			// document references.
			axisFile.XmlResolver = null;
			axisFile.Load(fullPath);
			int value;

			// Soft Limits!
			var node = axisFile.SelectSingleNode("//axisInfo/axisList/axis/softLimits");
			// A missing softLimits element leaves LoadType as it was. When both softLimits and
			// continuousWrap are present, the continuous wrap check runs second and wins.
			if(node != null) projectData.AxisData.Units.LoadType = LoadTypes.SoftLimits;

			// Continuous Stops!
			node = axisFile.SelectSingleNode("//axisInfo/axisList/axis/continuousWrap");
			if(node != null)
			{
				projectData.AxisData.Units.LoadType = LoadTypes.ContinuousStops;

				node = axisFile.SelectSingleNode("//axisInfo/axisList/axis/continuousWrap/range/asymmetric/max");
				// The asymmetric range maximum becomes the machine cycle. Non-integer text leaves
				// MachineCycle unchanged, although LoadType has already been switched.
				if(node != null && int.TryParse(node.InnerText, out value))
					projectData.AxisData.Units.LoadSettings.MachineCycle = value;
			}

			// Filter!
			node = axisFile.SelectSingleNode("//axisInfo/axisList/axis/filterList");
			// Unlike soft limits, a missing filter list actively turns the S-curve filter off. A
			// filter list without an integer time constant enables the filter but keeps the
			// previous SCurveFilter value.
			if(node != null)
			{
				projectData.AxisData.Options.SCurveSettings.UseSCurveFilter = true;

				node = axisFile.SelectSingleNode("//axisInfo/axisList/axis/filterList/filter/movingAverageFilter/timeconstant");
				if(node != null && int.TryParse(node.InnerText, out value))
					projectData.AxisData.Options.SCurveSettings.SCurveFilter = value;
			}
			else
				projectData.AxisData.Options.SCurveSettings.UseSCurveFilter = false;


			// External Encoder!
			node = axisFile.SelectSingleNode("//axisInfo/axisList/externalAxis");
			if(node != null)
			{
				projectData.AxisData.ExternalEncoder.EnableExternalEncoder = true;

				// Pulse Train Type...
				node = axisFile.SelectSingleNode("//axisInfo/axisList/externalAxis/lioExtEncoder/pulseCountMode");
				// A missing pulseCountMode node keeps the current pulse train type. Any text not
				// matched below falls back to Quadrature4.
				if(node != null)
				{
					switch(node.InnerText)
					{
						case "quadrature_x4":
							projectData.AxisData.ExternalEncoder.PulseTrainType = EncoderPulseTrainTypes.Quadrature4;
							break;
						
						case "quadrature_x2":
							projectData.AxisData.ExternalEncoder.PulseTrainType = EncoderPulseTrainTypes.Quadrature2;
							break;
						
						case "pulse_dir_x1":
							projectData.AxisData.ExternalEncoder.PulseTrainType = EncoderPulseTrainTypes.PulseDirX1;
							break;

						case "pulse_dir_x2":
							projectData.AxisData.ExternalEncoder.PulseTrainType = EncoderPulseTrainTypes.PulseDirX2;
							break;

						case "add_subtract_x1":
							projectData.AxisData.ExternalEncoder.PulseTrainType = EncoderPulseTrainTypes.AddSubtractX1;
							break;

						case "add_subtract_x2":
							projectData.AxisData.ExternalEncoder.PulseTrainType = EncoderPulseTrainTypes.AddSubtractX2;
							break;

						default:
							projectData.AxisData.ExternalEncoder.PulseTrainType = EncoderPulseTrainTypes.Quadrature4;
							break;
					}
				}

				// Counts per Revolution...
				node = axisFile.SelectSingleNode("//axisInfo/axisList/externalAxis/lioExtEncoder/resolution");
				if(node != null && int.TryParse(node.InnerText, out value))
				{
					var countsPerRevolution = value;

					// The resolution is divided by the multiplier of the pulse type now set, using
					// integer division. For example, 4000 under Quadrature4 gives 1000, 4000 under
					// PulseDirX2 gives 2000, and 1002 under Quadrature4 gives 250. X1 types keep
					// the raw value. If pulseCountMode was absent, the type used is the one
					// already stored, which is why the pulse count block must run first.
					switch(projectData.AxisData.ExternalEncoder.PulseTrainType)
					{
						case EncoderPulseTrainTypes.Quadrature4:
							countsPerRevolution /= 4;
							break;

						case EncoderPulseTrainTypes.Quadrature2:
						case EncoderPulseTrainTypes.PulseDirX2:
						case EncoderPulseTrainTypes.AddSubtractX2:
							countsPerRevolution /= 2;
							break;
					}

					projectData.AxisData.ExternalEncoder.CountsPerRevolution = countsPerRevolution;
				}

				// Phase B Inverted...
				node = axisFile.SelectSingleNode("//axisInfo/axisList/externalAxis/lioExtEncoder/invertPhaseB");
				bool invertPhaseB;
				// true maps to Reverse and false to Normal. Text that is not a bool
				// leaves the direction unchanged.
				if(node != null && bool.TryParse(node.InnerText, out invertPhaseB))
				{
					if(invertPhaseB)
						projectData.AxisData.ExternalEncoder.EncoderDirection = MotorDirections.Reverse;
					else
						projectData.AxisData.ExternalEncoder.EncoderDirection = MotorDirections.Normal;
				}

				// External Encoder Wrap...
				node = axisFile.SelectSingleNode("//axisInfo/axisList/externalAxis/continuousWrap");
				// Wrap settings for the external encoder change only when continuousWrap is
				// present; without it the encoder's LoadType is left as it was.
				if(node != null)
				{
					projectData.AxisData.ExternalEncoder.LoadType = LoadTypes.ContinuousStops;

					node = axisFile.SelectSingleNode("//axisInfo/axisList/externalAxis/continuousWrap/range/asymmetric/max");
					// A wrap element with no asymmetric max falls back to SoftLimits. A max that
					// is present but not an integer keeps ContinuousStops and the old
					// MachineCycle.
					if(node != null)
					{
						if(int.TryParse(node.InnerText, out value))
							projectData.AxisData.ExternalEncoder.Load.MachineCycle = value;
					}
					else
						projectData.AxisData.ExternalEncoder.LoadType = LoadTypes.SoftLimits;
				}
			}
			else
				projectData.AxisData.ExternalEncoder.EnableExternalEncoder = false;

			return true;
		}

		public bool ParseUserDataXml(string fullPath, IProjectData projectData)
		{
			return true;
		}

		/// <summary>
		/// Merges drive parameters from XML into the project's list. A parameter whose number is
		/// already listed is updated; otherwise a new entry is appended. There is no try/catch, so
		/// pn or value text that Convert cannot turn into a number throws to the caller.
		/// </summary>
		public bool ParseDriveParameters(string fullPath, IProjectData projectData)
		{
			if(!File.Exists(fullPath))
				return false;

			// CloseInput makes disposing the reader also close the stream opened by File.OpenRead.
			using(var reading = XmlReader.Create(File.OpenRead(fullPath), new XmlReaderSettings { CloseInput = true }))
			{
				// Parsing starts after the driveParameters element. If that element is absent, the
				// reader ends at end of file and the loop adds nothing.
				reading.ReadToFollowing("driveParameters");

				while(reading.Read())
				{
					// Only param start elements begin a record; all other nodes are passed over
					// here.
					if(reading.NodeType != XmlNodeType.Element || reading.Name != "param") 
						continue;
	
					//The first tag within the Drive Parameters
					reading.ReadToFollowing("pn");
					// ReadToFollowing only moves forward, so each param is read as pn, then value,
					// then type, in that order. The Read after each tag moves onto its text node,
					// whose Value holds the content.
					reading.Read();

					var paramNumber = Convert.ToUInt32(reading.Value);
					// Duplicate pn values in the file all land on the same entry, so the last one
					// read wins.
					var driveParameter = projectData.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == paramNumber);
					if(driveParameter == null)
					{
						driveParameter = new DriveParameter { Parameter = paramNumber };
						projectData.Drive.DriveParameters.Add(driveParameter);
					}

					reading.ReadToFollowing("value");
					reading.Read();
					driveParameter.Value = Convert.ToInt32(reading.Value);

					reading.ReadToFollowing("type");
					reading.Read();
					DriveParameterTypes dpt;
					// The type text is matched to DriveParameterTypes ignoring case. Unmatched
					// text keeps the existing ParameterType, which for a new entry is the enum
					// default.
					if(Enum.TryParse(reading.Value, true, out dpt))
						driveParameter.ParameterType = dpt;
				}
			}

			return true;
		}

		/// <summary>
		/// Applies a comma-separated sequence table to existing steps of the project's sequence
		/// data. Field 0 is the step number; fields 1 to 21 map to the properties named in the case
		/// comments, and any further fields are ignored. Lines with fewer fields leave the
		/// remaining properties untouched. Any exception is logged as a warning and returns false,
		/// and a missing file also returns false.
		/// </summary>
		public bool ParseSequenceTable(string fullPath, IProjectData projectData)
		{
			if(File.Exists(fullPath))
			{
				try
				{
					using(var file = new StreamReader(fullPath))
					{
						string line;
						var stepCount = 1; //180 for legacy MDrive, 200 for MDrive +

						// The counter rises once per line read, and the loop exits once it passes
						// 200, so at most 200 lines are read. String.Split always returns at least
						// one element, so blank and unparsable lines also count toward that limit.
						while((line = file.ReadLine()) != null && stepCount <= 200)
						{
							var values = line.Split(','); 

							if(values.Any())
							{
								stepCount++;

								int stepIndex;
								if(int.TryParse(values[0], out stepIndex))
								{
									// Steps are only updated, never created; a line whose number
									// matches no existing step is skipped.
									var stepInfo = projectData.SequenceData.Steps.FirstOrDefault(s => s.StepNumber == stepIndex);

									if(stepInfo != null)
									{
										for(var i = 1; i < values.Count(); i++)
										{
											int value;
											// Each field is parsed both ways, and a failed parse
											// yields 0. For example, "3.5" gives value 0 and
											// doubleValue 3.5, while "7" gives 7 and 7.0, so
											// integer fields holding decimals read as 0.
											// double.TryParse uses the current culture's decimal
											// separator.
											int.TryParse(values[i], out value);

											double doubleValue;
											double.TryParse(values[i], out doubleValue);

											switch(i)
											{
												case 1: //PreMove WaitFlag Number
													// Flag numbers from 1 to 90 enable the flag; 0 or
													// anything out of range stores 0 and disables it.
													// The other flag number fields follow the same rule.
													if(CheckFlagNumber(value))
													{
														stepInfo.PreMove.WaitFlag.Number = value;
														stepInfo.PreMove.WaitFlag.EnableFlag = true;
													}
													else
													{
														stepInfo.PreMove.WaitFlag.Number = 0;
														stepInfo.PreMove.WaitFlag.EnableFlag = false;
													}
													break;

												case 2: //PreMove WaitFlag Condition
													// The integer is cast straight to the enum with no
													// range check, so an undefined number is stored as
													// is. The other condition, move type and direction
													// fields work the same way.
													stepInfo.PreMove.WaitFlag.State = (FlagStates)value;
													break;

												case 3: //PreMove SetFlag Number
													if(CheckFlagNumber(value))
													{
														stepInfo.PreMove.SetFlag.Number = value;
														stepInfo.PreMove.SetFlag.EnableFlag = true;
													}
													else
													{
														stepInfo.PreMove.SetFlag.Number = 0;
														stepInfo.PreMove.SetFlag.EnableFlag = false;
													}
													break;

												case 4: //PreMove SetFlag Condition
													stepInfo.PreMove.SetFlag.State = (FlagStates)value;
													break;

												case 5: //Move MoveType
													stepInfo.Move.MoveType = (MoveTypes)value;
													break;

												case 6: //Move Acceleration
													stepInfo.Move.Acceleration = doubleValue;
													break;

												case 7: //Move Deceleration
													stepInfo.Move.Deceleration = doubleValue;
													break;

												case 8: //Move Speed
													stepInfo.Move.Speed = doubleValue;
													break;

												case 9: //Move Position
													stepInfo.Move.Position = doubleValue;
													break;

												case 10: //Move MoveDirection
													stepInfo.Move.MoveDirection = (MoveDirections)value;
													break;

												case 11: //Move RegistrationSpeed
													stepInfo.Move.RegistrationSpeed = doubleValue;
													break;

												case 12: //Move RegistrationPosition
													stepInfo.Move.RegistrationPosition = doubleValue;
													break;

												case 13: //PostMove SetFlag Number
													if(CheckFlagNumber(value))
													{
														stepInfo.PostMove.SetFlag.Number = value;
														stepInfo.PostMove.SetFlag.EnableFlag = true;
													}
													else
													{
														stepInfo.PostMove.SetFlag.Number = 0;
														stepInfo.PostMove.SetFlag.EnableFlag = false;
													}
													break;

												case 14: //PostMove SetFlag Condition
													stepInfo.PostMove.SetFlag.State = (FlagStates)value;
													break;

												case 15: //PostMove WaitFlag Number
													if(CheckFlagNumber(value))
													{
														stepInfo.PostMove.WaitFlag.Number = value;
														stepInfo.PostMove.WaitFlag.EnableFlag = true;
													}
													else
													{
														stepInfo.PostMove.WaitFlag.Number = 0;
														stepInfo.PostMove.WaitFlag.EnableFlag = false;
													}
													break;

												case 16: // PostMove WaitFlag Condition
													stepInfo.PostMove.WaitFlag.State = (FlagStates)value;
													break;

												case 17: //PostMove Delay
													// A delay of 0 or less, including an unparsable
													// field, disables the time delay and stores 0.
													if(value > 0)
													{
														stepInfo.PostMove.TimeDelay = value;
														stepInfo.PostMove.EnableTimeDelay = true;
													}
													else
													{
														stepInfo.PostMove.TimeDelay = 0;
														stepInfo.PostMove.EnableTimeDelay = false;
													}
													break;

												case 18: //Branching JumpBranchFlag Number
													if(CheckFlagNumber(value))
													{
														stepInfo.Branching.JumpBranchFlag.Number = value;
														stepInfo.Branching.JumpBranchFlag.EnableFlag = true;
													}
													else
													{
														stepInfo.Branching.JumpBranchFlag.Number = 0;
														stepInfo.Branching.JumpBranchFlag.EnableFlag = false;
													}
													break;

												case 19: //Branching JumpBranchFlag Condition
													stepInfo.Branching.JumpBranchFlag.State = (FlagStates)value;
													break;

												case 20: //Branching nextTrueStepNumber
													// Branch targets must lie between 1 and 200;
													// anything else is stored as 0.
													stepInfo.Branching.NextTrueStepNumber = CheckSequenceStepNumber(value) ? value : 0;
													break;

												case 21: //Branching nextFalseStepNumber
													stepInfo.Branching.NextFalseStepNumber = CheckSequenceStepNumber(value) ? value : 0;
													break;
											}
										}
									}
								}
								else continue;
							}
							else continue;
						}
					}
				}
				catch(Exception ex)
				{
					EventLog.LogWarn("Error reading Sequence Table from indexer: {0}", ex);
					return false;
				}

				return true;
			}

			return false;
		}

		/// <summary>
		/// Uses the same column layout, limits and field rules as the overload above, but updates
		/// the given sequence data directly. It returns true from inside the try once the file is
		/// fully read. An exception is logged and falls through to false, as does a missing file.
		/// </summary>
		public bool ParseSequenceTable(string fullPath, ISequenceData sequenceData)
		{
			if(File.Exists(fullPath))
			{
				try
				{
					using(var file = new StreamReader(fullPath))
					{
						string line;
						var stepCount = 1; //180 for legacy MDrive, 200 for MDrive +

						while((line = file.ReadLine()) != null && stepCount <= 200)
						{
							var values = line.Split(',');

							if(values.Any())
							{
								stepCount++;

								int stepIndex;
								if(int.TryParse(values[0], out stepIndex))
								{
									// As above, only steps already in the collection are updated.
									var stepInfo = sequenceData.Steps.FirstOrDefault(s => s.StepNumber == stepIndex);

									if(stepInfo != null)
									{
										for(var i = 1; i < values.Count(); i++)
										{
											int value;
											int.TryParse(values[i], out value);

											double doubleValue;
											double.TryParse(values[i], out doubleValue);

											switch(i)
											{
												case 1: //PreMove WaitFlag Number
													if(CheckFlagNumber(value))
													{
														stepInfo.PreMove.WaitFlag.Number = value;
														stepInfo.PreMove.WaitFlag.EnableFlag = true;
													}
													else
													{
														stepInfo.PreMove.WaitFlag.Number = 0;
														stepInfo.PreMove.WaitFlag.EnableFlag = false;
													}
													break;

												case 2: //PreMove WaitFlag Condition
													stepInfo.PreMove.WaitFlag.State = (FlagStates)value;
													break;

												case 3: //PreMove SetFlag Number
													if(CheckFlagNumber(value))
													{
														stepInfo.PreMove.SetFlag.Number = value;
														stepInfo.PreMove.SetFlag.EnableFlag = true;
													}
													else
													{
														stepInfo.PreMove.SetFlag.Number = 0;
														stepInfo.PreMove.SetFlag.EnableFlag = false;
													}
													break;

												case 4: //PreMove SetFlag Condition
													stepInfo.PreMove.SetFlag.State = (FlagStates)value;
													break;

												case 5: //Move MoveType
													stepInfo.Move.MoveType = (MoveTypes)value;
													break;

												case 6: //Move Acceleration
													stepInfo.Move.Acceleration = doubleValue;
													break;

												case 7: //Move Deceleration
													stepInfo.Move.Deceleration = doubleValue;
													break;

												case 8: //Move Speed
													stepInfo.Move.Speed = doubleValue;
													break;

												case 9: //Move Position
													stepInfo.Move.Position = doubleValue;
													break;

												case 10: //Move MoveDirection
													stepInfo.Move.MoveDirection = (MoveDirections)value;
													break;

												case 11: //Move RegistrationSpeed
													stepInfo.Move.RegistrationSpeed = doubleValue;
													break;

												case 12: //Move RegistrationPosition
													stepInfo.Move.RegistrationPosition = doubleValue;
													break;

												case 13: //PostMove SetFlag Number
													if(CheckFlagNumber(value))
													{
														stepInfo.PostMove.SetFlag.Number = value;
														stepInfo.PostMove.SetFlag.EnableFlag = true;
													}
													else
													{
														stepInfo.PostMove.SetFlag.Number = 0;
														stepInfo.PostMove.SetFlag.EnableFlag = false;
													}
													break;

												case 14: //PostMove SetFlag Condition
													stepInfo.PostMove.SetFlag.State = (FlagStates)value;
													break;

												case 15: //PostMove WaitFlag Number
													if(CheckFlagNumber(value))
													{
														stepInfo.PostMove.WaitFlag.Number = value;
														stepInfo.PostMove.WaitFlag.EnableFlag = true;
													}
													else
													{
														stepInfo.PostMove.WaitFlag.Number = 0;
														stepInfo.PostMove.WaitFlag.EnableFlag = false;
													}
													break;

												case 16: // PostMove WaitFlag Condition
													stepInfo.PostMove.WaitFlag.State = (FlagStates)value;
													break;

												case 17: //PostMove Delay
													if(value > 0)
													{
														stepInfo.PostMove.TimeDelay = value;
														stepInfo.PostMove.EnableTimeDelay = true;
													}
													else
													{
														stepInfo.PostMove.TimeDelay = 0;
														stepInfo.PostMove.EnableTimeDelay = false;
													}
													break;

												case 18: //Branching JumpBranchFlag Number
													if(CheckFlagNumber(value))
													{
														stepInfo.Branching.JumpBranchFlag.Number = value;
														stepInfo.Branching.JumpBranchFlag.EnableFlag = true;
													}
													else
													{
														stepInfo.Branching.JumpBranchFlag.Number = 0;
														stepInfo.Branching.JumpBranchFlag.EnableFlag = false;
													}
													break;

												case 19: //Branching JumpBranchFlag Condition
													stepInfo.Branching.JumpBranchFlag.State = (FlagStates)value;
													break;

												case 20: //Branching nextTrueStepNumber
													stepInfo.Branching.NextTrueStepNumber = CheckSequenceStepNumber(value) ? value : 0;
													break;

												case 21: //Branching nextFalseStepNumber
													stepInfo.Branching.NextFalseStepNumber = CheckSequenceStepNumber(value) ? value : 0;
													break;
											}
										}
									}
								}
								else continue;
							}
							else continue;
						}
					}
					return true;
				}
				catch(Exception ex)
				{
					EventLog.LogWarn("Error reading Sequence Table from indexer: {0}", ex);
				}
			}

			return false;
		}


		/// <summary>
		/// Assigns comments from an XML file to steps by position: the first Comments element after
		/// SequenceData goes to step 1, the second to step 2, and so on. Returns false only when
		/// the file is missing. Errors while loading or reading are logged at trace level and still
		/// return true, keeping any comments set so far.
		/// </summary>
		public bool ParseSequenceComments(string fullPath, IProjectData projectData)
		{
			if(!File.Exists(fullPath))
				return false;

			// The reader detects the encoding from a byte order mark when one is present.
			using(var sr = new StreamReader(fullPath, true))
			{
				try
				{
					var doc = XDocument.Load(sr).CreateReader();
					var counter = 1;
					// If SequenceData is missing, this moves to the end of the document and the
					// loop below finds nothing.
					doc.ReadToFollowing("SequenceData");

					while(doc.ReadToFollowing("Comments"))
					{
						// ReadString returns the text content of the Comments element. An empty
						// comment leaves the step's existing comment unchanged.
						var result = doc.ReadString();

						if(!string.IsNullOrEmpty(result))
						{
							var stepInfo = projectData.SequenceData.Steps.FirstOrDefault(s => s.StepNumber == counter);
							if(stepInfo != null)
								stepInfo.Comments = result;
						}

						// The counter advances for every Comments element, empty or not, so later
						// comments stay matched to their step numbers.
						counter++;
					}
				}
				catch(Exception ex)
				{ EventLog.LogTrace("Error occurred while reading comments file: {0}", ex); }
			}

			return true;
		}


		/// <summary>
		/// Unlisted values map to "0", the same string as Off.
		/// </summary>
		internal string ConvertFlagStateToIntString(FlagStates state)
		{
			switch(state)
			{
				case FlagStates.Off:
					return "0"; 
				case FlagStates.Low:
					return "1"; 
				case FlagStates.High:
					return "2";  
				case FlagStates.Negated:
					return "3";  
				case FlagStates.All:
					return "4";  
				default:
					return "0"; 
			}
		}

		/// <summary>
		/// The numbers do not follow declaration order: HomingVelocity and HomingTorque take 3 and
		/// 4, and Registration takes 5. Unlisted values give "0", which no listed type uses.
		/// </summary>
		internal string ConvertMoveTypeToIntString(MoveTypes type)
		{
			switch(type)
			{
				case MoveTypes.NoMove:
					return "1";  
				case MoveTypes.Normal:
					return "2";  
				case MoveTypes.Registration:
					return "5";  
				case MoveTypes.Incremental:
					return "6";  
				case MoveTypes.Jog:
					return "7";  
				case MoveTypes.HomingVelocity:
					return "3";  
				case MoveTypes.HomingTorque:
					return "4";  
				default:
					return "0"; 
			}
		}

		/// <summary>
		/// Unlisted values give "0", the same string as AbsolutePosition.
		/// </summary>
		internal string ConvertMoveDirectionToIntString(MoveDirections direction)
		{
			switch(direction)
			{
				case MoveDirections.AbsolutePosition:
					return "0"; 
				case MoveDirections.ClockwisePosition:
					return "1"; 
				case MoveDirections.CounterClockwisePosition:
					return "2";  
				default:
					return "0";
			}
		}

		/// <summary>
		/// Valid step numbers run from 1 to 200 inclusive, matching the sequence table's 200-line
		/// limit.
		/// </summary>
		private bool CheckSequenceStepNumber(int stepNumber)
		{
			return stepNumber > 0 && stepNumber <= 200 ? true : false;
		}

		/// <summary>
		/// Valid flag numbers run from 1 to 90 inclusive. For anything outside that range, callers
		/// store 0 and disable the flag.
		/// </summary>
		private bool CheckFlagNumber(int flagNumber)
		{
			return flagNumber > 0 && flagNumber <= 90 ? true : false;
		}

	}
}
