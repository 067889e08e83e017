/*
 * Holds an axis's network setup: two ports, each with its own address and mask, and one shared
 * gateway.
 */
namespace WelvaRel.ProjectInfo.AxisInfo
{
    public interface IEthernetSettingData
    {
        IEthernetPort PortA { get; }
        IEthernetPort PortB { get; }
        string DefaultGateway { get; set; }
    }

    public interface IEthernetPort
    {
        string IPAddress { get; set; }
        string SubnetMask { get; set; }
    }
}
