namespace WelvaRel.UserInterface
{
    /// <summary>
    /// A top-level screen: the start screen or the page navigation.
    /// </summary>
    public interface IParentScreenViewModel : IScreenViewModel
    {
    }
}
