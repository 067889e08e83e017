using System.ComponentModel.Composition;

namespace WelvaRel.AsyncMethods.Configure
{
    /// <summary>
    /// Reboots the indexer.
    /// </summary>
    [InheritedExport]
    public interface IRebootIndexerMethod
    {
        void Enqueue();
    }
}
