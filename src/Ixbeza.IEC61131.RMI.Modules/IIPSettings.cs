/*
 * Declares get and set pairs for hostname, IP address, subnet mask and gateway, each taking a
 * short target.
 */
namespace Ixbeza.IEC61131.RMI.Modules
{
    public interface IIPSettings
    {
        void SetHostname(string hostname, short target);

        string GetHostname(short target);

        void SetIPAddress(string ipAddr, short target);

        string GetIPAddress(short target);

        void SetSubnetMask(string subnetMask, short target);

        string GetSubnetMask(short target);

        /// <summary>
        /// The only member here that takes no target argument.
        /// </summary>
        bool IsDHCPClient();

        void SetGateway(string gateway, short target);

        string GetGateway(short target);
    }
}
