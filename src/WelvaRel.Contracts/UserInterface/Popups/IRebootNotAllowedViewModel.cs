namespace WelvaRel.UserInterface.Popups
{
    /// <summary>
    /// Tells that the indexer cannot reboot while the servo is on.
    /// </summary>
    public interface IRebootNotAllowedViewModel : IPopupViewModel
    {
    }
}
