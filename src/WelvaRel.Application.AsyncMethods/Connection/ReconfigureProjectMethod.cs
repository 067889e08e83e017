/*
 * Rebuilds the active project to match the hardware configuration that the indexer engine holds,
 * then has the file management engine refill the drive parameters of the resulting active project.
 * Both engines come in through the constructor and are reachable only from this class and its
 * subclasses.
 */
using System.ComponentModel.Composition;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.Connection;
using WelvaRel.IndexerCommunication;
using WelvaRel.ProjectInfo;
using FileManagementEngineInfo = WelvaRel.Info.FileManagement.IEngineInfo;
using IndexerEngineInfo = WelvaRel.Info.IndexerCommunication.IEngineInfo;

namespace WelvaRel.Application.AsyncMethods.Connection
{
    public class ReconfigureProjectMethod : AsyncMethod, IReconfigureProjectMethod
    {
        #region Properties
        protected FileManagementEngineInfo FileManagementEngine { get; set; }
        protected IndexerEngineInfo IndexerEngine { get; set; }
        #endregion

        #region Constructor(s)
        [ImportingConstructor]
        public ReconfigureProjectMethod(IThreadManager threadManager, IProject project,
                                        IndexerEngineInfo indexerEngine, FileManagementEngineInfo fileManagementEngine) : base(threadManager, project)
        {
            IndexerEngine = indexerEngine;
            FileManagementEngine = fileManagementEngine;
        }

        #endregion
        #region Run

        protected override void Run()
        {
            // Must run before RepopulateDriveParameters, which reads Project.ActiveProject after
            // this call has modified it.
            Project.ModifyActiveProject(IndexerEngine.HardwareConfiguration);
            FileManagementEngine.RepopulateDriveParameters(Project.ActiveProject);
        }

        #endregion
    }
}
