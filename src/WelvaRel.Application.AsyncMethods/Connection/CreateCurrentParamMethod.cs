/*
 * Has the indexer engine build the current parameter file for the active project, then reports the
 * outcome through ImportComplete. The connection status reads Working while the file is built and
 * returns to Connected afterwards, so status watchers can tell the engine is busy.
 */
using System;
using System.ComponentModel.Composition;
using GaltaLix.Events;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.Connection;
using WelvaRel.IndexerCommunication;
using WelvaRel.Info.IndexerCommunication;
using WelvaRel.ProjectInfo;

namespace WelvaRel.Application.AsyncMethods.Connection
{
    public class CreateCurrentParamMethod : AsyncMethod, ICreateCurrentParamMethod
    {
        private IEngineInfo _IndexerEngine;
        public IEngineInfo IndexerEngine {
            get { return _IndexerEngine; }
            set { SetProperty(ref _IndexerEngine, value); }
        } 
        
        #region Constructor(s)
        [ImportingConstructor]
        public CreateCurrentParamMethod(IThreadManager threadManager, IProject project, IEngineInfo indexerEngine)
            : base(threadManager, project)
        {
            IndexerEngine = indexerEngine;
        }
        #endregion

        #region Run

        protected override void Run()
        {
            // Set before the file is created, so anything watching the status sees the engine as
            // busy for the whole call.
            IndexerEngine.ConnectionStatus = ConnectionStatuses.Working;
            var importSuccessful = IndexerEngine.CreateCurrentParamFile(Project.ActiveProject);
            // Set to Connected whatever the result, and before the event fires, so handlers see
            // the engine idle again. If CreateCurrentParamFile throws, this step and the event are
            // not reached.
            IndexerEngine.ConnectionStatus = ConnectionStatuses.Connected;
            EventHelper.FireEvent(this, ImportComplete, importSuccessful);
        }
        #endregion

        #region Events
        public event EventHandler<bool> ImportComplete;
        #endregion
    }
}
