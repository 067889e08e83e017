/*
 * Disconnects the injected indexer engine on the worker, then raises ExecutionFinished with no
 * result. The engine can only be set through the constructor, because the property setter is
 * private.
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
    public class DisconnectMethod : AsyncMethod, IDisconnectMethod
    {
        #region Events

        public event EventHandler ExecutionFinished;
        #endregion

        #region Properties

        private IEngineInfo _IndexerEngine;
        public IEngineInfo IndexerEngine
        {
            get { return _IndexerEngine; }
            private set { SetProperty(ref _IndexerEngine, value); }
        }

        #endregion

        #region Constructor(s)
        [ImportingConstructor]
        public DisconnectMethod(IThreadManager threadManager, IProject project, IEngineInfo indexerEngine)
            : base(threadManager, project)
        {
            IndexerEngine = indexerEngine;
        }
        #endregion

        #region Run

        protected override void Run()
        {
            IndexerEngine.Disconnect();
            // Fires only after Disconnect has returned, so handlers can rely on the disconnect
            // call having finished.
            EventHelper.FireEvent(this,ExecutionFinished);
        }
        #endregion
    }
}
