using System;
using System.ComponentModel.Composition;

namespace WelvaRel.AsyncMethods.FileManagementCommunication
{
    /// <summary>
    /// Opens a project file; both events carry the version the file was written in.
    /// </summary>
    [InheritedExport]
    public interface IOpenProjectMethod
    {
        event EventHandler<int> ProjectOpened;
        event EventHandler<int> InvalidProjectVersion;
        void Enqueue(string parameter);
    }
}
