using System.ComponentModel.Composition;
using WelvaRel.IndexerCommunication;

namespace WelvaRel.AsyncMethods.Configure
{
    /// <summary>
    /// Writes the active project's address settings of one port, or its gateway, to the indexer.
    /// </summary>
    [InheritedExport]
    public interface ISetIpSettingsMethod
    {
        void Enqueue(IpSettingPorts parameter);
    }
}
