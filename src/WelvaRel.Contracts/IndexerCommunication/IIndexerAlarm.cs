using GaltaLix.Threading;

namespace WelvaRel.IndexerCommunication
{
    /// <summary>
    /// An active or past alarm of the indexer; its description comes from the alarm reference.
    /// </summary>
    public interface IIndexerAlarm
    {
        string AlarmCode { get; }
        string AlarmSource { get; }
        string Timestamp { get; }
        string Description { get; }
        bool SetDescription(ThreadSafeObservableCollection<IIndexerAlarmReference> tsAlarmReference);
    }

    /// <summary>
    /// One alarm code of the indexer's alarm reference and its description.
    /// </summary>
    public interface IIndexerAlarmReference
    {
        string Code { get; }
        string Description { get; }
    }
}
