/*
 * Describes how an axis measures motion. It holds the distance unit and load type, plus get-only
 * transmission and load objects that are edited through their own setters.
 */
namespace WelvaRel.ProjectInfo.AxisInfo
{
    public interface IUnitData
    {
        DistanceUnits DistanceUnit { get; set; }
        ITransmissionData TransmissionSettings { get; }
        ILoadData LoadSettings { get; }
        LoadTypes LoadType { get; set; }
    }

    public interface ITransmissionData
    {
        double InputRevs { get; set; }
        double OutputRevs { get; set; }
    }

    public interface ILoadData
    {
        double FeedConstant { get; set; }
        double MachineCycle { get; set; }
        double LinearScalePitch { get; set; }
    }
}
