using System.ComponentModel.Composition;

namespace WelvaRel.AsyncMethods.Connection
{
    /// <summary>
    /// Changes the active project to the hardware configuration read from the indexer.
    /// </summary>
    [InheritedExport]
    public interface IReconfigureProjectMethod
    {
        void Enqueue();
    }
}
