using System;
using System.ComponentModel.Composition;
using WelvaRel.ProjectInfo;

namespace WelvaRel.AsyncMethods.FileManagementCommunication
{
    /// <summary>
    /// Pastes the first step onto the position of the second in the active project.
    /// </summary>
    [InheritedExport]
    public interface IPasteStepMethod
    {
        event EventHandler StepPasted;
        void Enqueue(IStepData parameter1, IStepData parameter2);
    }
}
