/*
 * Runs the indexer engine's ping test against the target string passed as the parameter, on the
 * worker that the thread manager supplies. No event is raised, no status is changed and no result
 * is returned, so any outcome must come from the engine itself.
 */
using System.ComponentModel.Composition;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.Connection;
using WelvaRel.IndexerCommunication;
using WelvaRel.Info.IndexerCommunication;
using WelvaRel.ProjectInfo;

namespace WelvaRel.Application.AsyncMethods.Connection
{
    public class PingTestMethod : AsyncMethod<string>, IPingTestMethod
    {
        #region Properties

        private IEngineInfo _IndexerEngine;
        public IEngineInfo IndexerEngine
        {
            get { return _IndexerEngine; }
            set { SetProperty(ref _IndexerEngine, value); }
        }
        #endregion
        #region Constructor(s)

        [ImportingConstructor]
        public PingTestMethod(IThreadManager threadManager, IProject project, IEngineInfo indexerEngine) : base(threadManager, project)
        {
            IndexerEngine = indexerEngine;
        }

        #endregion

        #region Run

        protected override void Run(string parameter)
        {
            IndexerEngine.PingTest(parameter);
        }
        #endregion
    }
}
