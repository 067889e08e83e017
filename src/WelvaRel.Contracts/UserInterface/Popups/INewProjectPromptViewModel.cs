using System;
using System.ComponentModel.Composition;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;

namespace WelvaRel.UserInterface.Popups
{
    /// <summary>
    /// Asks for the controller, communication, motion and voltage of a new project; PopupClosed
    /// hands them on.
    /// </summary>
    [InheritedExport]
    public interface INewProjectPromptViewModel : IPopupViewModel
    {
        event EventHandler<Tuple<ControllerTypes, CommunicationTypes, LoadTypes, VoltageTypes>> PopupClosed;
    }
}
