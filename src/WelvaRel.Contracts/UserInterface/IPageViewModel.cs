namespace WelvaRel.UserInterface
{
    /// <summary>
    /// A page of the page navigation; it shows one sub page at a time.
    /// </summary>
    public interface IPageViewModel : IScreenViewModel
    {
        /// <summary>
        /// Shows the page on the given sub page; null keeps the page's own choice.
        /// </summary>
        bool Initialize(ISubPageViewModel nextSubPage);
    }
}
