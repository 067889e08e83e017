using System;
using System.ComponentModel.Composition;

namespace WelvaRel.UserInterface.Popups
{
    /// <summary>
    /// Picks a step number. IsStepSelected tells whether SelectedStepNumber was chosen.
    /// </summary>
    [InheritedExport]
    public interface IStepReferenceViewModel : IPopupViewModel
    {
        Boolean IsStepSelected { get; }
        Int32 SelectedStepNumber { get; }
    }
}
