/*
 * Declares calls to get the version string, to reboot and to ping.
 */
namespace Ixbeza.IEC61131.RMI.Modules
{
    public interface ISystemManager
    {
        string GetVersion();

        void Reboot();

        string Ping();
    }
}
