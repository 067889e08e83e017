/*
 * Clears one step of the active project through the file management engine, then raises
 * StepCleared with no result. The step comes in as the run parameter. The engine field is
 * protected, so subclasses can reach it.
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
    public class ClearStepMethod : AsyncMethod<IStepData>, IClearStepMethod
    {
        #region Events

        public event EventHandler StepCleared;

        #endregion

        #region Fields
        protected IEngineInfo FileManagementEngine;

        #endregion

        #region Constructor(s)

        [ImportingConstructor]
        public ClearStepMethod(IThreadManager threadManager, IProject project, IEngineInfo fileManagementEngine) : base(threadManager, project)
        {
            FileManagementEngine = fileManagementEngine;
        }

        #endregion

        #region Run

        protected override void Run(IStepData parameter)
        {
            FileManagementEngine.ClearStep(Project.ActiveProject, parameter);
            // Fires only when ClearStep returns without throwing.
            EventHelper.FireEvent(this, StepCleared);
        }

        #endregion
    }
}
