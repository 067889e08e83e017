/*
 * Restores the indexer's default archive as an asynchronous operation. Run takes no argument and
 * picks the archive by the active project's axis ConfigFlag. It holds the connection status at
 * ArchiveAdd while RestoreDefaultArchive runs, resets it to Idle, and raises InstallComplete with
 * the returned bool.
 */
using System;
using System.ComponentModel.Composition;
using GaltaLix.Events;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.Configure;
using WelvaRel.IndexerCommunication;
using WelvaRel.Info.IndexerCommunication;
using WelvaRel.ProjectInfo;

namespace WelvaRel.Application.AsyncMethods.Configure
{
    public class InstallArchiveCleanMethod : AsyncMethod, IInstallArchiveCleanMethod
    {
        #region Events
        public event EventHandler<bool> InstallComplete;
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
        public InstallArchiveCleanMethod(IThreadManager threadManager, IProject project, IEngineInfo indexerEngine, WelvaRel.Info.FileManagement.IEngineInfo fileManagementEngine) : base(threadManager, project)
        {
            IndexerEngine = indexerEngine;
            FileManagementEngine = fileManagementEngine;
        }
        #endregion

        #region Methods
        protected override void Run()
        {
            IndexerEngine.ConnectionStatus = ConnectionStatuses.ArchiveAdd;
            // There is no input to check, so every Run attempts the restore, and ActiveProject and
            // its AxisData must already be set. A throw here leaves the status at ArchiveAdd and
            // skips the event.
            var didInstall = IndexerEngine.RestoreDefaultArchive(Project.ActiveProject.AxisData.ConfigFlag);
            IndexerEngine.ConnectionStatus = ConnectionStatuses.Idle;
            EventHelper.FireEvent(this, InstallComplete, didInstall);
        }
        #endregion
    }
}
