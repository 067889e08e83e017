using System;
using System.ComponentModel.Composition;

namespace WelvaRel.AsyncMethods.Configure
{
    /// <summary>
    /// Imports the drive parameters of a SigmaWin+ file into the active project.
    /// </summary>
    [InheritedExport]
    public interface IReadSigmaWinPlusFileMethod
    {
        event EventHandler<bool> ImportComplete;
        event EventHandler SigmaWinFileProjectTypeMismatched;
        void Enqueue(string parameter);
    }
}
