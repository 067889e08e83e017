/*
 * Installs an archive file on the indexer as an asynchronous operation and reports the outcome.
 * MEF composes the instance with the indexer and file-management engines. Run takes the archive
 * path, sets the indexer's connection status to ArchiveAdd while UpdateArchive runs, returns it to
 * Idle, and raises InstallComplete with the bool the update returned.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using GaltaLix.Events;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.Configure;
using WelvaRel.IndexerCommunication;
using WelvaRel.Info.IndexerCommunication;
using WelvaRel.ProjectInfo;

namespace WelvaRel.Application.AsyncMethods.Configure
{
    public class InstallArchiveAddReplaceMethod : AsyncMethod<string>, IInstallArchiveAddReplaceMethod
    {
        #region Events
        /// <summary>
        /// Raised only when Run reaches UpdateArchive; a null, empty or nonexistent path raises
        /// nothing, so listeners get no result in that case.
        /// </summary>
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
        public InstallArchiveAddReplaceMethod(IThreadManager threadManager, IProject project, IEngineInfo indexerEngine, WelvaRel.Info.FileManagement.IEngineInfo fileManagementEngine) : base(threadManager, project)
        {
            IndexerEngine = indexerEngine;
            FileManagementEngine = fileManagementEngine;
        }
        #endregion

        #region Methods
        protected override void Run(string fileName)
        {
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                // If UpdateArchive throws, this status is never put back to Idle and
                // InstallComplete is not raised.
                IndexerEngine.ConnectionStatus = ConnectionStatuses.ArchiveAdd;
                var didInstall = IndexerEngine.UpdateArchive(fileName);
                IndexerEngine.ConnectionStatus = ConnectionStatuses.Idle;
                EventHelper.FireEvent(this, InstallComplete, didInstall);
            }
        }
        #endregion
    }
}
