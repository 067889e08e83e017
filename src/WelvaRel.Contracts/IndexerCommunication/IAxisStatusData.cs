namespace WelvaRel.IndexerCommunication
{
    /// <summary>
    /// Command and feedback data of one axis of the indexer.
    /// </summary>
    public interface IAxisStatusData
    {
        AxisTypes Type { get; }
        double CommandedPosition { get; set; }
        double CapturedPosition { get; set; }
        double Position { get; set; }
        double Torque { get; set; }
        double CommandedTorque { get; set; }
        double CommandedVelocity { get; set; }
        double Velocity { get; set; }
        bool IsEnabled { get; set; }
    }
}
