using System;
using System.ComponentModel.Composition;

namespace WelvaRel.AsyncMethods.Connection
{
    /// <summary>
    /// Sends the axis files and/or the sequence table of the active project to the indexer.
    /// </summary>
    [InheritedExport]
    public interface IDownloadMethod
    {
        event EventHandler<bool> DownloadComplete;
        void Enqueue(bool parameter1, bool parameter2);
    }
}
