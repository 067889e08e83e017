/*
 * Distinguishes hardware configuration files from user configuration files.
 */
namespace WelvaRel.Modules.IndexerCommunication.Engine
{
    public enum FileTypes
    {
        HardwareConfiguration,
        UserConfiguration
    }
}
