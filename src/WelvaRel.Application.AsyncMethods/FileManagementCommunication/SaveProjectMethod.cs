/*
 * Saves the active project to its existing file, or first asks for a file through the shared
 * dialog when the path is empty. ProjectSaved is raised only after a successful write. For a
 * project that had no file, the active project is set again at the end, even when the dialog was
 * cancelled or the save failed.
 */
using System;
using System.ComponentModel.Composition;
using GaltaLix.Events;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.FileManagementCommunication;
using WelvaRel.Info.FileManagement;
using WelvaRel.ProjectInfo;

namespace WelvaRel.Application.AsyncMethods.FileManagementCommunication
{
    public class SaveProjectMethod : SaveSharedFunctionality, ISaveProjectMethod
    {
        #region Events

        public event EventHandler ProjectSaved;

        #endregion

        #region Constructor(s)
        [ImportingConstructor]
        public SaveProjectMethod(IThreadManager threadManager, IProject project, IEngineInfo fileManagementEngine)
            : base(threadManager, project, fileManagementEngine)
        {

        }
        #endregion

        #region Run

        protected override void Run()
        {
            // A null ProjectFile stops the save entirely, while an empty string marks a project
            // that has never been saved.
            if (Project.ActiveProject != null && Project.ActiveProject.ProjectFile != null)
            {
                var isNewProject = false;
                if (string.IsNullOrEmpty(Project.ActiveProject.ProjectFile))
                {
                    isNewProject = true;
                    // A cancelled dialog returns an empty string, so the check below skips the
                    // save and no event fires.
                    Project.ActiveProject.ProjectFile = CreateNewProjectFile();
                }

                if (!string.IsNullOrEmpty(Project.ActiveProject.ProjectFile))
                {
                    if (SaveActiveProject())
                    {
                        EventHelper.FireEvent(this, ProjectSaved);
                    }
                }

                if (isNewProject)
                {
                    Project.SetActiveProject(Project.ActiveProject);
                }
            }
        }
        #endregion
    }
}
