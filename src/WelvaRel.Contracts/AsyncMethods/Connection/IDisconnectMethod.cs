using System.ComponentModel.Composition;

namespace WelvaRel.AsyncMethods.Connection
{
    /// <summary>
    /// Drops the indexer connection.
    /// </summary>
    [InheritedExport]
    public interface IDisconnectMethod
    {
        void Enqueue();
    }
}
