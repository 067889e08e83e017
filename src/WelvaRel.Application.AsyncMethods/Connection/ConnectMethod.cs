/*
 * Connects the indexer engine to the target given as the string parameter for the active project.
 * Only when Connect returns true does it ask the engine to check the product type against the
 * project's configuration flag and drive. That check's result is then reported through
 * ProductCheckComplete. The engine arrives through the importing constructor and is stored via
 * SetProperty.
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
    public class ConnectMethod : AsyncMethod<string>, IConnectMethod
    {
        #region Events

        /// <summary>
        /// Carries the product check result. It is never raised when Connect returns false, so a
        /// failed connection gives listeners no notice through this event.
        /// </summary>
        public event EventHandler<bool> ProductCheckComplete;

        #endregion
        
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
        public ConnectMethod(IThreadManager threadManager, IProject project, IEngineInfo indexerEngine)
            : base(threadManager, project)
        {
            IndexerEngine = indexerEngine;
        }

        #endregion
        
        #region Run

        protected override void Run(string parameter)
        {
            // The same parameter goes to Connect and to CheckProductType, so the check runs
            // against the target that was just connected.
            if (IndexerEngine.Connect(parameter,Project.ActiveProject))
            {   
                //==============Check Controller type
                var productCheck = IndexerEngine.CheckProductType(parameter,Project.ActiveProject.AxisData.ConfigFlag, Project.ActiveProject.Drive);
                EventHelper.FireEvent(this, ProductCheckComplete, productCheck);
            }
        }

        #endregion
    }
}
