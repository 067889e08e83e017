namespace WelvaRel.IndexerCommunication
{
    /// <summary>
    /// One controller variable: its id, controller name and type, the value last read from the
    /// indexer and the value waiting to be written to it.
    /// </summary>
    public interface ITag
    {
        Tags Id { get; }
        string Name { get; }
        TagTypes Type { get; }
        bool IsMomentaryCmd { get; }
        object ReadValue { get; set; }
        object WriteValue { get; set; }
        bool WriteValueUpdated { get; set; }
        void ResetValues();
    }
}
