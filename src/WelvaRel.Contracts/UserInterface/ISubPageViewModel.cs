namespace WelvaRel.UserInterface
{
    /// <summary>
    /// A sub page of a page. IsInitialized is true between Initialize and Deinitialize.
    /// </summary>
    public interface ISubPageViewModel : IScreenViewModel
    {
        bool IsInitialized { get; }
    }
}
