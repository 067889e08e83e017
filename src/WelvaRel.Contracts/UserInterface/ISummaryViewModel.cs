using System.ComponentModel.Composition;

namespace WelvaRel.UserInterface
{
    /// <summary>
    /// The sequence summary sub page.
    /// </summary>
    [InheritedExport]
    public interface ISummaryViewModel : ISubPageViewModel
    {
    }
}
