/*
 * Pastes the data of one step of the active project into another step position through the file
 * management engine, then raises StepPasted with no arguments. Both steps come in as run
 * parameters. The engine reference is protected, so subclasses can use it.
 */
using GaltaLix.Events;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.FileManagementCommunication;
using WelvaRel.Info.FileManagement;
using WelvaRel.ProjectInfo;
using System;
using System.ComponentModel.Composition;

namespace WelvaRel.Application.AsyncMethods.FileManagementCommunication
{
    public class PasteStepMethod : AsyncMethod<IStepData, IStepData>, IPasteStepMethod
    {
        #region Events

        public event EventHandler StepPasted;

        #endregion

        #region Fields
        protected IEngineInfo FileManagementEngine;

        #endregion

        #region Constructor(s)

        [ImportingConstructor]
        public PasteStepMethod(IThreadManager threadManager, IProject project, IEngineInfo fileManagementEngine) : base(threadManager, project)
        {
            FileManagementEngine = fileManagementEngine;
        }
        #endregion

        #region Run

        protected override void Run(IStepData stepToPasteFrom, IStepData stepToPasteTo)
        {
            // stepToPasteFrom is the source step data. Only the StepNumber of stepToPasteTo is used, to give the
            // destination.
            FileManagementEngine.PasteStep(Project.ActiveProject, stepToPasteFrom, stepToPasteTo.StepNumber);
            // Fires only when PasteStep returns without throwing, and carries neither step.
            EventHelper.FireEvent(this, StepPasted);
        }

        #endregion
    }
}
