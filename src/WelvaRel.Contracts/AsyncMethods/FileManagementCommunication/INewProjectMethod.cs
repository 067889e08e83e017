using System;
using System.ComponentModel.Composition;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;

namespace WelvaRel.AsyncMethods.FileManagementCommunication
{
    /// <summary>
    /// Creates a project from the new-project choices and makes it the active project.
    /// </summary>
    [InheritedExport]
    public interface INewProjectMethod
    {
        event EventHandler NewProjectCreated;
        void Enqueue(Tuple<ControllerTypes, CommunicationTypes, LoadTypes, VoltageTypes> parameter);
    }
}
