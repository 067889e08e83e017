using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using IndexerStandIn;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;
using WelvaRel.ProjectInfo.StepInfo;
using FileManagementEngineInfo = WelvaRel.Info.FileManagement.IEngineInfo;

namespace WelvaRel.Tests
{
    /// <summary>
    /// What the project and indexer tests share: a folder of their own for project files, removed
    /// after each test, the file management engine as the async methods import it, and bounded waits.
    /// </summary>
    public abstract class ProjectFolderTests : IDisposable
    {
        protected readonly string _Directory = Path.Combine(Path.GetTempPath(), "WelvaRelTests_" + Guid.NewGuid().ToString("N"));
        protected readonly FileManagementEngineInfo _Files =
            new CompositionContainer(new AssemblyCatalog(typeof(WelvaRel.Modules.FileManagement.Engine.IEngine).Assembly)).GetExportedValue<FileManagementEngineInfo>();

        protected string PathOf(string fileName)
        {
            Directory.CreateDirectory(_Directory);
            return Path.Combine(_Directory, fileName);
        }

        /// <summary>A new Sigma 7 EtherNet/IP rotary project whose file is in the test's folder.</summary>
        protected IProjectData NewProject(string name = "Project")
        {
            var project = _Files.NewProject(ControllerTypes.Sigma7, CommunicationTypes.EtherNetIp, LoadTypes.Rotary, VoltageTypes.Low_Voltage);
            project.ProjectFile = PathOf(name + ".lwx");
            return project;
        }

        public virtual void Dispose()
        {
            if (Directory.Exists(_Directory))
                Directory.Delete(_Directory, true);
        }

        internal static bool WaitFor(Func<bool> condition, int seconds = 10)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end)
                    return false;
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>
        /// A step's fields as one line; flag numbers and the time delay count only where enabled,
        /// as the sequence table keeps them.
        /// </summary>
        protected static string StepFields(IStepData s)
        {
            Func<IProjectFlag, string> flag = f => f.EnableFlag + ":" + (f.EnableFlag ? f.Number : 0) + ":" + f.State;
            return string.Join(",", flag(s.PreMove.WaitFlag), flag(s.PreMove.SetFlag), s.Move.MoveType, s.Move.Acceleration, s.Move.Deceleration,
                s.Move.Speed, s.Move.Position, s.Move.MoveDirection, s.Move.RegistrationSpeed, s.Move.RegistrationPosition, flag(s.PostMove.SetFlag),
                flag(s.PostMove.WaitFlag), s.PostMove.EnableTimeDelay, s.PostMove.EnableTimeDelay ? s.PostMove.TimeDelay : 0,
                flag(s.Branching.JumpBranchFlag), s.Branching.NextTrueStepNumber, s.Branching.NextFalseStepNumber, s.Comments);
        }

        /// <summary>
        /// Sets every field of a step from its step number; even and odd steps enable different
        /// flags and only even steps the time delay.
        /// </summary>
        protected static void FillStep(IStepData step)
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

        private static void SetFlag(IProjectFlag flag, bool enable, int number, FlagStates state)
        {
            flag.EnableFlag = enable;
            flag.Number = number;
            flag.State = state;
        }

        protected static string[] Steps(IProjectData project)
        {
            return project.SequenceData.Steps.OrderBy(s => s.StepNumber).Select(s => s.StepNumber + ":" + StepFields(s)).ToArray();
        }
    }

    /// <summary>
    /// The tests against the stand-in indexer on 127.0.0.1, which each test starts with the
    /// identity it needs.
    /// </summary>
    public abstract class StandInIndexerTests : ProjectFolderTests
    {
        protected const string Address = "127.0.0.1";
        protected const string EtherNetIpModel = "SGD7S-2R8AR0A";

        protected readonly Indexer _Indexer = new Indexer();

        protected void StartIndexer(string model = EtherNetIpModel)
        {
            _Indexer.Start(Address, 80, 4040, model, new AxisConfiguration
            {
                AmpModel = model, RatedPower = 200, Voltage = 200, EncoderResolution = 16777216, MotorType = "rotary"
            });
        }

        public override void Dispose()
        {
            _Indexer.Stop();
            base.Dispose();
        }
    }
}
