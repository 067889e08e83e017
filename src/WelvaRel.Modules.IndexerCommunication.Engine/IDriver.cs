/*
 * Declares the contract for a driver that works with an indexer, addressed by IP address or
 * connection URI, covering connection, parameters, IP settings, alarms, files, archives, tags,
 * flags and axis data. Implementers also raise property-change notifications.
 */
namespace WelvaRel.Modules.IndexerCommunication.Engine
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using WelvaRel.IndexerCommunication;
    using ProjectInfo;

    /// <summary>
    /// InheritedExport makes every class implementing this interface a MEF export under the IDriver
    /// contract, so implementations need no Export attribute of their own.
    /// </summary>
    [InheritedExport]
    public interface IDriver : INotifyPropertyChanged
    {
        bool CreateCurrentParam();
        bool CheckConnection();
        bool Connect(string ipAddress);
        void Disconnect();
        void Reboot();
        bool WriteCurrentParam();
        bool Ping(string ipAddress, int timeout);
        HardwareConfiguration CheckProductType(string ipAddress);
        string GetIpSettings(IpSettingTypes ipType, IpSettingPorts ipPorts);
        bool SetIpSettings(IpSettingTypes ipType, IpSettingPorts ipPorts, string ipAddress);
        bool ResetActiveIndexerAlarms();
        bool ResetIndexerAlarmHistory(string ipAddress);
        IIndexerAlarm[] GetActiveIndexerAlarms();
        IIndexerAlarm[] GetIndexerAlarmHistory();
        List<IIndexerAlarmReference> GetIndexerAlarmReference(string connectionUri);
        string GetIndexerVersion();
        bool SendFile(string ipAddress, FileTypes type, string localPath, string targetDirectory);
        /// <summary>
        /// The read text comes back through the out parameter fileText, alongside the bool result.
        /// </summary>
        bool ReadFile(string ipAddress, FileTypes type, string fileName, string indexerDirectory, out string fileText);
        bool InstallArchive(string archivePath, ArchiveInstallationTypes installationType);
        bool ReadTag(ITag tag);
        bool WriteTag(ITag tag);
        bool ReadFlag(IFlag flag, ICollection<ITag> tagList);
        bool GetAxisData(IAxisStatusData axisStatusData);
    }
}
