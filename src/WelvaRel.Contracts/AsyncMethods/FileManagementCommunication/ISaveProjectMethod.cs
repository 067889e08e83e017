using System;
using System.ComponentModel.Composition;

namespace WelvaRel.AsyncMethods.FileManagementCommunication
{
    /// <summary>
    /// Saves the active project to its file.
    /// </summary>
    [InheritedExport]
    public interface ISaveProjectMethod
    {
        event EventHandler ProjectSaved;
        void Enqueue();
    }
}
