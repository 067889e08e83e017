/*
 * Declares per-unit address, mask and DHCP settings for numbered IP units, plus a hostname and
 * gateway that take no unit, each with a short target.
 */
namespace Ixbeza.IEC61131.RMI.Modules
{
    public interface IIPUnitSettings
    {
        void SetHostname(string hostname, short target);

        string GetHostname(short target);

        ushort GetNumIPUnits();

        /// <summary>
        /// Maps a rack, slot and module to the unit number that the per-unit members take.
        /// </summary>
        ushort GetUnitNumber(ushort rack, ushort slot, ushort module);

        void SetIPAddress(ushort unit, string ipAddr, short target);

        string GetIPAddress(ushort unit, short target);

        void SetSubnetMask(ushort unit, string subnetMask, short target);

        string GetSubnetMask(ushort unit, short target);

        void SetDHCPClient(ushort unit, bool enable, short target);

        bool IsDHCPClient(ushort unit, short target);

        void SetGateway(string gateway, short target);

        string GetGateway(short target);
    }
}
