using System.ComponentModel.Composition;

namespace WelvaRel.AsyncMethods.Monitor
{
    /// <summary>
    /// Clears the indexer's alarm history.
    /// </summary>
    [InheritedExport]
    public interface IResetAlarmHistoryMethod
    {
        void Enqueue();
    }
}
