/*
 * Imports drive parameters from a SigmaWin+ file into the active project and hands them to the
 * indexer. Run first checks the file against the project's axis ConfigFlag; on a mismatch it
 * raises SigmaWinFileProjectTypeMismatched and leaves the project untouched. Otherwise it replaces
 * the project's drive parameter list with the file's contents, has the indexer parse the whole
 * project, and raises ImportComplete with that result.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using GaltaLix.Events;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.Configure;
using WelvaRel.Info.IndexerCommunication;
using WelvaRel.ProjectInfo;

namespace WelvaRel.Application.AsyncMethods.Configure
{
    public class ReadSigmaWinPlusFileMethod : AsyncMethod<string>, IReadSigmaWinPlusFileMethod
    {
        #region Events
        public event EventHandler<bool> ImportComplete;
        public event EventHandler SigmaWinFileProjectTypeMismatched;
        #endregion

        #region Fields
        protected WelvaRel.Info.FileManagement.IEngineInfo FileManagementEngine;
        #endregion

        #region Properties
        private IEngineInfo _IndexerEngine;
        public IEngineInfo IndexerEngine
        {
            get { return _IndexerEngine; }
            set { SetProperty(ref _IndexerEngine, value, "IndexerEngine"); }
        }
        #endregion

        #region Constructor
        [ImportingConstructor]
        public ReadSigmaWinPlusFileMethod(IThreadManager threadManager, IProject project, IEngineInfo indexerEngine, WelvaRel.Info.FileManagement.IEngineInfo fileManagementEngine) : base(threadManager, project)
        {
            IndexerEngine = indexerEngine;
            FileManagementEngine = fileManagementEngine;
        }
        #endregion

        #region Methods
        protected override void Run(string fileName)
        {
            // A null or empty name ends Run with no event of either kind.
            if (!string.IsNullOrEmpty(fileName))
            {
                // Check the file is compatible with the current project configuration
                if (!FileManagementEngine.CheckFileProjectCompatibility(fileName, Project.ActiveProject.AxisData.ConfigFlag))
                {
                    EventHelper.FireEvent(this, SigmaWinFileProjectTypeMismatched);
                }
                else
                {
                    var driveParameters = FileManagementEngine.ReadSigmaWinPlusFile(fileName);

                    // Clearing first means the lookup below only finds entries added earlier in
                    // this loop. It therefore merges repeats within the file rather than matching
                    // old project values.
                    Project.ActiveProject.Drive.DriveParameters.Clear();
                    foreach (var parameter in driveParameters)
                    {
                        var drivePara = Project.ActiveProject.Drive.DriveParameters.FirstOrDefault(dp => dp.Parameter == parameter.Parameter);
                        // A repeated id keeps its first entry but takes the last value: ids 5=10
                        // then 5=20 leave one entry for id 5 with value 20.
                        if (drivePara == null)
                        {
                            // XV is never added, and because it never enters the list, every XV
                            // entry in the file is dropped.
                            if (parameter.Parameter != (uint)DriveParameterTypes.XV)//ignore XV
                                Project.ActiveProject.Drive.DriveParameters.Add(parameter);
                        }
                        else
                            drivePara.Value = parameter.Value;
                    }
                    var didImport = IndexerEngine.ParseDriveParameters(Project.ActiveProject);
                    EventHelper.FireEvent(this, ImportComplete, didImport);
                }
            }
        }
        #endregion
    }
}
