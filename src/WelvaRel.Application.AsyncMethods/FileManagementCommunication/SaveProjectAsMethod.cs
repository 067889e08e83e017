/*
 * Asks for a new file through the shared dialog, points the active project at it and saves. Only
 * when the write succeeds does it set the active project again and raise ProjectSaved. The dialog
 * and the save wrapper come from SaveSharedFunctionality.
 */
using System;
using System.ComponentModel.Composition;
using GaltaLix.Events;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.FileManagementCommunication;
using Microsoft.Win32;
using WelvaRel.Info.FileManagement;
using WelvaRel.ProjectInfo;

namespace WelvaRel.Application.AsyncMethods.FileManagementCommunication
{
    public class SaveProjectAsMethod : SaveSharedFunctionality, ISaveProjectAsMethod
    {
        #region Events

        public event EventHandler ProjectSaved;

        #endregion

        #region Constructor(s)

        [ImportingConstructor]
        public SaveProjectAsMethod(IThreadManager threadManager, IProject project, IEngineInfo fileManagementEngine)
            : base(threadManager, project, fileManagementEngine)
        {

        }
        #endregion
        
        #region Run

        protected override void Run()
        {
            // Nothing happens without an active project or when its path is null; an empty path
            // still passes.
            if (Project.ActiveProject != null && Project.ActiveProject.ProjectFile != null)
            {
                var newProjectFile = CreateNewProjectFile();

                // An empty result means the dialog was cancelled, so the project keeps its
                // previous path and nothing is saved.
                if (!string.IsNullOrEmpty(newProjectFile))
                {
                    Project.ActiveProject.ProjectFile = newProjectFile;
                    if (SaveActiveProject())
                    {
                        // The same project is set again after a successful save, so the changed
                        // ProjectFile passes through SetActiveProject.
                        Project.SetActiveProject(Project.ActiveProject);
                        EventHelper.FireEvent(this, ProjectSaved);
                    }
                }
            }
        }
        #endregion
    }
}
