/*
 * Base class for the save commands. It holds the file management engine and wraps its save call so
 * that any failure becomes a false result. It also supplies a file name: from a save dialog when
 * the app domain has a ProjectDirectory entry, otherwise a fixed name with no dialog. Subclasses
 * call CreateNewProjectFile when they need a path, then SaveActiveProject.
 */
using System;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.Info.FileManagement;
using WelvaRel.ProjectInfo;
using Microsoft.Win32;

namespace WelvaRel.Application.AsyncMethods.FileManagementCommunication
{
    public abstract class SaveSharedFunctionality  : AsyncMethod
    {
        #region Properties

        private IEngineInfo _FileManagementEngine;
        public IEngineInfo FileManagementEngine
        {
            get { return _FileManagementEngine; }
            protected set { SetProperty(ref _FileManagementEngine, value); }
        }
        #endregion

        protected SaveSharedFunctionality(IThreadManager threadManager, IProject project,
                                         IEngineInfo fileManagementEngine) : base(threadManager, project)
        {
            FileManagementEngine = fileManagementEngine;
        }

        #region Run
        /// <summary>
        /// Writes the active project to its file; false when it could not be written (the engine
        /// logs why), so the caller raises no ProjectSaved.
        /// </summary>
        protected bool SaveActiveProject()
        {
            try
            {
                FileManagementEngine.SaveActiveProject(Project.ActiveProject);
                return true;
            }
            catch (Exception)
            {
                // Any exception type is caught, so the caller never sees the reason, only false.
                return false;
            }
        }

        protected string CreateNewProjectFile()
        {
            // The ProjectDirectory entry in the app domain data decides whether a dialog is shown
            // at all, and also gives its starting folder.
            if (AppDomain.CurrentDomain.GetData("ProjectDirectory") != null)
            {
                // The project name is used as the default file name when it exists; the dialog
                // adds the .lwx extension.
                var defaultFileName = string.IsNullOrEmpty(Project.ActiveProject.ProjectName) ? "Untitled.lwx" : Project.ActiveProject.ProjectName;
                // CheckFileExists false allows naming a file that does not exist yet;
                // CheckPathExists true requires the chosen folder to exist.
                var saveFileDialog = new SaveFileDialog
                {
                    CheckFileExists = false,
                    CheckPathExists = true,
                    Title = "Save As",
                    Filter = "Project Files (.lwx)|*.lwx",
                    FilterIndex = 1,
                    DefaultExt = ".lwx",
                    InitialDirectory = AppDomain.CurrentDomain.GetData("ProjectDirectory").ToString(),
                    FileName = defaultFileName

                };
                // ShowDialog returns a nullable bool. Both null and false count as a cancel and
                // give an empty string, which callers treat as no file chosen.
                var result = saveFileDialog.ShowDialog();
                if (result != true)
                {
                    return string.Empty;
                }
                return saveFileDialog.FileName;
            }
            else {
                // Without ProjectDirectory no dialog is shown, and this non-empty name lets
                // callers go on to save.
                return "TestString";
            }
        }
        #endregion
    }
}
