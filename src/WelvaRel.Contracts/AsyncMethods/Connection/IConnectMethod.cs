using System;
using System.ComponentModel.Composition;

namespace WelvaRel.AsyncMethods.Connection
{
    /// <summary>
    /// Connects to the indexer at the given address and checks its product type against the project.
    /// </summary>
    [InheritedExport]
    public interface IConnectMethod
    {
        event EventHandler<bool> ProductCheckComplete;
        void Enqueue(string parameter);
    }
}
