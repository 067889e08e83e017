using System;
using System.ComponentModel.Composition;

namespace WelvaRel.AsyncMethods.Connection
{
    /// <summary>
    /// Reads the axis files and/or the sequence table from the indexer into the active project.
    /// </summary>
    [InheritedExport]
    public interface IUploadMethod
    {
        event EventHandler<bool> FileUploadCompleted;
        void Enqueue(bool parameter1, bool parameter2);
    }
}
