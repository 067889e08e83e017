using System;
using System.ComponentModel.Composition;
using WelvaRel.ProjectInfo;

namespace WelvaRel.AsyncMethods.FileManagementCommunication
{
    /// <summary>
    /// Clears one step of the active project.
    /// </summary>
    [InheritedExport]
    public interface IClearStepMethod
    {
        event EventHandler StepCleared;
        void Enqueue(IStepData parameter);
    }
}
