using System;
using System.ComponentModel.Composition;

namespace WelvaRel.AsyncMethods.Configure
{
    /// <summary>
    /// Installs the archive file at the given path.
    /// </summary>
    [InheritedExport]
    public interface IInstallArchiveAddReplaceMethod
    {
        event EventHandler<bool> InstallComplete;
        void Enqueue(string parameter);
    }
}
