namespace WelvaRel.Modules.IndexerCommunication.Engine
{
    /// <summary>
    /// The indexer communication engine of this assembly.
    /// </summary>
    public interface IEngine
    {
    }
}
