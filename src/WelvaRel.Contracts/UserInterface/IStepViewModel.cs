using System.ComponentModel.Composition;
using WelvaRel.ProjectInfo;

namespace WelvaRel.UserInterface
{
    /// <summary>
    /// The sub page that edits one step of the sequence.
    /// </summary>
    [InheritedExport]
    public interface IStepViewModel : ISubPageViewModel
    {
        IStepData ActiveStep { get; }

        /// <summary>
        /// Shows the step with the given number.
        /// </summary>
        void Initialize(int stepNumber);
    }
}
