using System;
using System.ComponentModel.Composition;

namespace WelvaRel.AsyncMethods.Configure
{
    /// <summary>
    /// Installs the default archive for the active project's configuration.
    /// </summary>
    [InheritedExport]
    public interface IInstallArchiveCleanMethod
    {
        event EventHandler<bool> InstallComplete;
        void Enqueue();
    }
}
