namespace WelvaRel.UserInterface.Popups
{
    /// <summary>
    /// Offers to reconfigure the project when the indexer found does not match it.
    /// </summary>
    public interface IConnectionMismatchPromptViewModel : IPopupViewModel
    {
    }
}
