/*
 * Reads data back from the indexer into the active project and reports success through
 * FileUploadCompleted. With includeAxis it reads the axis, user data and drive parameters, then
 * fetches a comments file. It converts that file's text with the file management engine and parses
 * the result into the project's axis comments. With includeSequence it reads the sequence table.
 * The status is Working while reading and Connected afterwards.
 */
using System;
using System.ComponentModel.Composition;
using GaltaLix.Events;
using GaltaLix.Logging;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.Connection;
using WelvaRel.FileManagement;
using WelvaRel.IndexerCommunication;
using WelvaRel.ProjectInfo;
using FileManagementEngineInfo = WelvaRel.Info.FileManagement.IEngineInfo;
using IndexerEngineInfo = WelvaRel.Info.IndexerCommunication.IEngineInfo;

namespace WelvaRel.Application.AsyncMethods.Connection
{
    public class UploadMethod : AsyncMethod<bool, bool>, IUploadMethod
    {
        #region Events

        public event EventHandler<bool> FileUploadCompleted;

        #endregion

        #region Fields

        private IndexerEngineInfo IndexerEngine;

        private FileManagementEngineInfo FileManagementEngine;

        #endregion
        
        #region Constructor(s)
        [ImportingConstructor]
        public UploadMethod(IThreadManager threadManager, IProject project,
                            IndexerEngineInfo indexerEngine, FileManagementEngineInfo fileManagementEngine)
            : base(threadManager, project)
        {
            IndexerEngine = indexerEngine;
            FileManagementEngine = fileManagementEngine;
        }
        #endregion
        
        #region Run

        protected override void Run(bool includeAxis, bool includeSequence)
        {
            IndexerEngine.ConnectionStatus = ConnectionStatuses.Working;
            // Stays false when neither flag is set, so a call with both flags false reports
            // failure.
            var fileReadSuccess = false;
            try
            {
                if (includeAxis)
                {
                    IndexerEngine.ReadAxisXml(Project.ActiveProject);
                    IndexerEngine.ReadUserDataXml(Project.ActiveProject);
                    IndexerEngine.ReadDriveParameters(Project.ActiveProject);
                    // A null path leaves the flag unchanged, so a later sequence read can still
                    // set it to true.
                    var filepath = IndexerEngine.ReadComments(Project.ActiveProject);
                    if (filepath != null)
                    {
                        // The whole comments file is read into memory. A null conversion result
                        // marks the upload as failed and skips parsing.
                        var uploadedInfo = FileManagementEngine.ConvertXmlToProject(System.IO.File.ReadAllText(filepath));
                        if (uploadedInfo == null)
                        {
                            fileReadSuccess = false;
                        }
                        else
                        {
                            IndexerEngine.ParseAxisComments(Project.ActiveProject, uploadedInfo);
                            fileReadSuccess = true;
                        }
                    }
                }
                if (includeSequence)
                {
                    IndexerEngine.ReadSequenceTable(Project.ActiveProject);
                    // Set after the sequence read even if the axis branch left it false, so with
                    // both flags set the reported result follows the sequence read.
                    fileReadSuccess = true;
                }
            }
            catch (Exception e)
            {
                // A failed read reports the upload as failed instead of ending the worker
                // thread with the status left at Working.
                EventLog.LogError("Upload failed: {0}", e.Message);
                fileReadSuccess = false;
            }
            EventHelper.FireEvent(this, FileUploadCompleted, fileReadSuccess);
            // Reached both after success and after a caught exception, and always after the event
            // has fired.
            IndexerEngine.ConnectionStatus = ConnectionStatuses.Connected;
        }
        #endregion
    }
}
