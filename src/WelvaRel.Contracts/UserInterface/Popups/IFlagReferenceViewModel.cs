using System.ComponentModel.Composition;
using WelvaRel.ProjectInfo.StepInfo;

namespace WelvaRel.UserInterface.Popups
{
    /// <summary>
    /// Picks a flag. CallerButton tells which flag of the step asked; ActiveFlag is the flag
    /// picked, or null.
    /// </summary>
    [InheritedExport]
    public interface IFlagReferenceViewModel : IPopupViewModel
    {
        int CallerButton { get; set; }
        IProjectFlag ActiveFlag { get; }
    }
}
