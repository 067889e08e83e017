namespace WelvaRel.UserInterface
{
    /// <summary>
    /// A view model that the main window shows as a screen, a page, a sub page or a popup.
    /// </summary>
    public interface IScreenViewModel : IViewModel
    {
    }
}
