/*
 * Asks the injected indexer engine to reset its currently active alarms. It runs as an async
 * method with no parameter, no result and no completion event. Only this class or a subclass can
 * replace the engine, through the protected setter.
 */
using System.ComponentModel.Composition;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.Monitor;
using WelvaRel.Info.IndexerCommunication;
using WelvaRel.IndexerCommunication;
using WelvaRel.ProjectInfo;

namespace WelvaRel.Application.AsyncMethods.Monitor
{
    public class ResetActiveAlarmsMethod : AsyncMethod, IResetActiveAlarmsMethod
    {
        #region Properties

        private IEngineInfo _IndexerEngine;
        public IEngineInfo IndexerEngine
        {
            get { return _IndexerEngine; }
            protected set { SetProperty(ref _IndexerEngine, value); }
        }

        #endregion
        #region Constructor(s)
        [ImportingConstructor]
        public ResetActiveAlarmsMethod(IThreadManager threadManager, IProject project, IEngineInfo indexerEngine) : base(threadManager, project)
        {
            IndexerEngine = indexerEngine;
        }
        #endregion

        protected override void Run()
        {
            // Called on the worker thread; exceptions from the engine are not caught here.
            IndexerEngine.ResetActiveAlarms();
        }
    }
}
