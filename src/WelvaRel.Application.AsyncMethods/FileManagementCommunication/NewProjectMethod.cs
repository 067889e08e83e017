/*
 * Creates a project from a controller, communication, load and voltage type, and makes it the
 * active project. Any indexer connection is dropped first, so the indexer is never attached while
 * the project is replaced. The file management engine builds the project and the project service
 * holds it. NewProjectCreated then tells listeners. The file management engine setter is private,
 * while the indexer engine setter is public.
 */
using System;
using System.ComponentModel.Composition;
using GaltaLix.Events;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.FileManagementCommunication;
using WelvaRel.IndexerCommunication;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;
using FileManagementEngineInfo = WelvaRel.Info.FileManagement.IEngineInfo;
using IndexerEngineInfo = WelvaRel.Info.IndexerCommunication.IEngineInfo;

namespace WelvaRel.Application.AsyncMethods.FileManagementCommunication
{
    public class NewProjectMethod : AsyncMethod<Tuple<ControllerTypes, CommunicationTypes, LoadTypes, VoltageTypes>>, INewProjectMethod
    {
        #region Events
        
        public event EventHandler NewProjectCreated;
        
        #endregion

        #region Properties

        private FileManagementEngineInfo _FileManagementEngine;
        private IndexerEngineInfo _IndexerEngine;

        public FileManagementEngineInfo FileManagementEngine
        {
            get { return _FileManagementEngine; }
            private set { SetProperty(ref _FileManagementEngine, value); }
        }

        public IndexerEngineInfo IndexerEngine
        {
            get { return _IndexerEngine; }
            set { SetProperty(ref _IndexerEngine, value); }
        }
        #endregion
        #region Constructor(s)

        [ImportingConstructor]
        public NewProjectMethod(IThreadManager threadManager, IProject project,
                                FileManagementEngineInfo fileManagementEngine, IndexerEngineInfo indexerEngine) : base(threadManager, project)
        {
            IndexerEngine = indexerEngine;
            FileManagementEngine = fileManagementEngine;
        }

        #endregion
        #region Run

        protected override void Run(Tuple<ControllerTypes, CommunicationTypes, LoadTypes, VoltageTypes> parameter)
        {
            // Any status other than Disconnected, for example Connected, Working or Transferring,
            // causes a disconnect before the project changes.
            if (IndexerEngine.ConnectionStatus !=ConnectionStatuses.Disconnected)
            { 
                IndexerEngine.Disconnect();
            }
            // The tuple items are passed in order: controller, communication, load and voltage.
            // The parameter itself must not be null, because its items are read directly.
            Project.SetActiveProject(FileManagementEngine.NewProject(parameter.Item1, parameter.Item2, parameter.Item3, parameter.Item4));
            EventHelper.FireEvent(this, NewProjectCreated);
        }

        #endregion
    }
}
