using System.ComponentModel.Composition;

namespace WelvaRel.AsyncMethods.Connection
{
    /// <summary>
    /// Tests whether the indexer at the given address answers.
    /// </summary>
    [InheritedExport]
    public interface IPingTestMethod
    {
        void Enqueue(string parameter);
    }
}
