namespace WelvaRel.UserInterface.Popups
{
    /// <summary>
    /// The product chosen in the new-project prompt; it sets the new project's controller and
    /// communication.
    /// </summary>
    public enum ProductSelectionTypes
    {
        Indexer,
        iPOSRenvarelV2,
        iPOS360EC,
    }
}
