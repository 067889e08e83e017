namespace WelvaRel.UserInterface
{
    /// <summary>
    /// The screen that switches between the pages once a project is open.
    /// </summary>
    public interface IPageNavigationViewModel : IParentScreenViewModel
    {
    }
}
