/*
 * Sends parts of the active project to the indexer. With includeAxis it sends the axis, user data
 * and drive parameter XML, plus a trimmed copy of the project XML as comments. With
 * includeSequence it sends the sequence table, and in every case it sends the current
 * configuration name. The file management engine produces the project XML and the indexer engine
 * does the sending. The status is Transferring during the run and Connected at the end.
 */
using System;
using System.ComponentModel.Composition;
using GaltaLix.Events;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.Connection;
using WelvaRel.IndexerCommunication;
using WelvaRel.ProjectInfo;
using FileManagementEngineInfo = WelvaRel.Info.FileManagement.IEngineInfo;
using IndexerEngineInfo = WelvaRel.Info.IndexerCommunication.IEngineInfo;

namespace WelvaRel.Application.AsyncMethods.Connection
{
    public class DownloadMethod : AsyncMethod<bool, bool>, IDownloadMethod
    {
        #region Events

        public event EventHandler<bool> DownloadComplete;

        #endregion

        #region Properties

        private IndexerEngineInfo _IndexerEngine;
        private FileManagementEngineInfo _FileManagementEngine;

        public IndexerEngineInfo IndexerEngine
        {
            get { return _IndexerEngine; }
            set { SetProperty(ref _IndexerEngine, value); }
        }
        public FileManagementEngineInfo FileManagementEngine
        {
            get { return _FileManagementEngine; }
            set { SetProperty(ref _FileManagementEngine, value); }
        }
        #endregion

        #region Constructor(s)
        [ImportingConstructor]
        public DownloadMethod(IThreadManager threadManager, IProject project, IndexerEngineInfo indexerEngine, FileManagementEngineInfo fileManagementEngine)
            : base(threadManager, project)
        {
            IndexerEngine = indexerEngine;
            FileManagementEngine = fileManagementEngine;
        }
        #endregion
        #region Run

        protected override void Run(bool includeAxis, bool includeSequence)
        {
            // Starts true and is cleared only by a failed project-to-XML conversion. The Send
            // calls return nothing here, so they never affect the reported result.
            var noErrors = true;
            IndexerEngine.ConnectionStatus = ConnectionStatuses.Transferring;            
            if (includeAxis)
            {
                IndexerEngine.SendAxisXml(Project.ActiveProject);
                IndexerEngine.SendUserDataXml(Project.ActiveProject);
                IndexerEngine.SendDriveParameterXml(Project.ActiveProject);
                // A null result means the project could not be converted to XML; the comments are
                // then not sent and the download is reported as having errors.
                var projText = FileManagementEngine.ConvertProjectToXml(Project.ActiveProject);
                if (projText != null)
                {
                    // Only the local text is trimmed through the ref parameter; the project object
                    // itself is not touched.
                    StripOutExcessXmlData(ref projText);
                    IndexerEngine.SendComments(projText, Project.ActiveProject.ProjectFile);
                }
                else
                {
                    noErrors = false;
                }
                
            }
            if (includeSequence)
            {
                IndexerEngine.SendSequenceTable(Project.ActiveProject);                
            }
            // Sent whether or not either flag is set, so a call with both flags false still sends
            // the configuration name.
            IndexerEngine.SendCurrentConfigurationName(Project.ActiveProject);
            // The event fires before the status goes back to Connected, so handlers still see
            // Transferring.
            EventHelper.FireEvent(this, DownloadComplete, noErrors);
            IndexerEngine.ConnectionStatus = ConnectionStatuses.Connected;
        }

        /// <summary>
        /// Removes each span from the line break and indent before "&lt;StepNumber&gt;" (10
        /// characters where a line ends in CR LF) through the end of the first
        /// "&lt;/Branching&gt;" (12 characters long). For example, a tag at 50 and
        /// "&lt;/Branching&gt;" at 200 remove characters 40 to 211.
        /// </summary>
        private void StripOutExcessXmlData(ref string projectXml)
        {
            // The initializer's pos of 0 lets the first pass run. After each pass, the update step
            // searches the now shorter text for the next "<StepNumber>"; when none remains,
            // IndexOf gives -1 and the loop ends.
            for (var pos = 0; pos >= 0; pos = projectXml.IndexOf("<StepNumber>", System.StringComparison.Ordinal))
            {
                // The start is recomputed from the current text on every pass, because each
                // removal shifts all later positions.
                pos = projectXml.IndexOf("<StepNumber>", System.StringComparison.Ordinal) - 8 - Environment.NewLine.Length;
                // Adding 12 moves past the whole closing tag. When no closing tag is left, IndexOf
                // gives -1 and endPos becomes 11.
                var endPos = projectXml.IndexOf("</Branching>", System.StringComparison.Ordinal) + 12;
                // If the span is not valid here (pos at 0 or below, or the end not after the
                // start), nothing is removed and stripping stops.
                if (pos > 0 && endPos > pos)
                {
                    projectXml = projectXml.Remove(pos, (endPos - pos));
                }
                else
                {
                    break;
                }
            }
        }

        #endregion
    }
}
