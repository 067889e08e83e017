/*
 * Describes an optional second encoder. Like IUnitData, it carries its own load type, unit,
 * transmission and load data.
 */
namespace WelvaRel.ProjectInfo.AxisInfo
{
    public interface IExternalEncoderData
    {
        bool EnableExternalEncoder { get; set; }
        int CountsPerRevolution { get; set; }
        MotorDirections EncoderDirection { get; set; }
        EncoderPulseTrainTypes PulseTrainType { get; set; }
        LoadTypes LoadType { get; set; }
        DistanceUnits Unit { get; set; }
        ITransmissionData Transmission { get; }
        ILoadData Load { get; }
    }
}
