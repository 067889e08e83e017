using System.ComponentModel.Composition;
using System.Windows.Input;

namespace WelvaRel.UserInterface
{
    /// <summary>
    /// The sequence page. ChangeStepCommand takes the step number to show.
    /// </summary>
    [InheritedExport]
    public interface ISequencePageViewModel : IPageViewModel
    {
        ICommand ChangeStepCommand { get; }
    }
}
