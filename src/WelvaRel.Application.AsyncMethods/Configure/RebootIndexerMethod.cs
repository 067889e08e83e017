/*
 * Reboots the indexer as an asynchronous operation. Run makes a single Reboot call on the injected
 * indexer engine. It changes no connection status and raises no event, so callers get no
 * completion result from it.
 */
using System.ComponentModel.Composition;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.Configure;
using WelvaRel.Info.IndexerCommunication;
using WelvaRel.ProjectInfo;

namespace WelvaRel.Application.AsyncMethods.Configure
{
    public class RebootIndexerMethod : AsyncMethod, IRebootIndexerMethod
    {
        #region Fields
        protected IEngineInfo IndexerEngine;
        #endregion

        #region Constructor
        [ImportingConstructor]
        public RebootIndexerMethod(IThreadManager threadManager, IProject project, IEngineInfo indexerEngine) : base(threadManager, project)
        {
            IndexerEngine = indexerEngine;
        }
        #endregion

        #region Methods
        protected override void Run()
        {
            IndexerEngine.Reboot();
        }
        #endregion
    }
}
