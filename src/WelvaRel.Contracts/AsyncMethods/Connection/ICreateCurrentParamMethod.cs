using System;
using System.ComponentModel.Composition;

namespace WelvaRel.AsyncMethods.Connection
{
    /// <summary>
    /// Imports the indexer's current drive parameters into the active project.
    /// </summary>
    [InheritedExport]
    public interface ICreateCurrentParamMethod
    {
        event EventHandler<bool> ImportComplete;
        void Enqueue();
    }
}
