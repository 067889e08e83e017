/*
 * Two archive installation modes: a clean install, or add-and-replace.
 */
namespace WelvaRel.Modules.IndexerCommunication.Engine
{
    public enum ArchiveInstallationTypes
    {
        CleanInstall,
        AddReplace
    }
}
