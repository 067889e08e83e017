using WelvaRel.UserInterface;

namespace WelvaRel.UserInterface.Popups
{
    /// <summary>
    /// A view model that the main window shows as a popup over the screen.
    /// </summary>
    public interface IPopupViewModel : IScreenViewModel
    {
    }
}
