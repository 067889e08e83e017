/*
 * Opens a project file, makes it the active project and copies its test settings into the
 * indexer's tag write values. It then raises ProjectOpened with the file version that the file
 * management engine reports. Any indexer connection is dropped first. When OpenProject throws
 * InvalidFileVersionException, a warning is logged and InvalidProjectVersion carries that version
 * instead. Other exceptions are not caught here.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using GaltaLix.Events;
using GaltaLix.Logging;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.FileManagementCommunication;
using WelvaRel.FileManagement;
using WelvaRel.IndexerCommunication;
using WelvaRel.ProjectInfo;
using FileManagementEngineInfo = WelvaRel.Info.FileManagement.IEngineInfo;
using IndexerEngineInfo = WelvaRel.Info.IndexerCommunication.IEngineInfo;

namespace WelvaRel.Application.AsyncMethods.FileManagementCommunication
{
    public class OpenProjectMethod : AsyncMethod<string>, IOpenProjectMethod
    {
        #region Events

        public event EventHandler<int> ProjectOpened;

        public event EventHandler<int> InvalidProjectVersion;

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
        public OpenProjectMethod(IThreadManager threadManager, IProject project,
                                 FileManagementEngineInfo fileManagementEngine, IndexerEngineInfo indexerEngine)
            : base(threadManager, project)
        {
            IndexerEngine = indexerEngine;
            FileManagementEngine = fileManagementEngine;
        }

        #endregion

        #region Run

        protected override void Run(string parameter)
        {
            try
            {
                if (IndexerEngine.ConnectionStatus != ConnectionStatuses.Disconnected)
                {
                    IndexerEngine.Disconnect();
                }
                int version;
                // The version comes back through the out parameter and is used only when
                // OpenProject returns normally. On the exception path, the version stored on the
                // exception is reported instead.
                Project.SetActiveProject(FileManagementEngine.OpenProject(parameter, out version));
                // Each of the five tags is found by its Id in IndexerTags and given the value from
                // the opened project's test settings. Only WriteValue is set here.
                IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.CommandedPosition).WriteValue = Project.ActiveProject.TestSettings.CommandedPosition;
                IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.JogAcceleration).WriteValue = Project.ActiveProject.TestSettings.JogAcceleration;
                IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.JogDeceleration).WriteValue = Project.ActiveProject.TestSettings.JogDeceleration;
                IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.JogSpeed).WriteValue = Project.ActiveProject.TestSettings.JogSpeed;
                IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.SequenceStartingStep).WriteValue = Project.ActiveProject.TestSettings.StartingStepNumber;
                // Fires only after all five tags hold the new project's values.
                EventHelper.FireEvent(this, ProjectOpened, version);
            }
            catch (InvalidFileVersionException e)
            {
                // The previous active project stays in place, because SetActiveProject runs only
                // after OpenProject returns.
                EventLog.LogWarn("Invalid file type opened");
                EventHelper.FireEvent(this, InvalidProjectVersion, e.Version);
            }
        }

        #endregion

    }
}
