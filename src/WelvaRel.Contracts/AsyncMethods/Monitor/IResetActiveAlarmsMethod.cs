using System.ComponentModel.Composition;

namespace WelvaRel.AsyncMethods.Monitor
{
    /// <summary>
    /// Clears the indexer's active alarms.
    /// </summary>
    [InheritedExport]
    public interface IResetActiveAlarmsMethod
    {
        void Enqueue();
    }
}
