/*
 * Read-only view of the indexer engine's state that screens import. Because of InheritedExport,
 * MEF exports any class implementing it under this contract. Screens learn of changes through
 * PropertyChanged and the two events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using GaltaLix.Threading;
using WelvaRel.ProjectInfo;

namespace WelvaRel.IndexerCommunication
{
    /// <summary>
    /// The indexer engine's state as the screens show it.
    /// </summary>
    [InheritedExport]
    public interface IEngineProperties : INotifyPropertyChanged
    {
        ConnectionStatuses ConnectionStatus { get; }
        ICollection<ITag> IndexerTags { get; }
        HardwareConfiguration HardwareConfiguration { get; }
        string ControllerFirmwareVersion { get; }
        string PortAIpAddress { get; }
        string PortASubnetMask { get; }
        string PortBIpAddress { get; }
        string PortBSubnetMask { get; }
        string DefaultGateway { get; }
        bool IsSequenceRunning { get; }
        bool IsSequencePaused { get; }
        /// <summary>
        /// Only one axis is exposed here. Its Type tells whether it is a servo or an external
        /// encoder.
        /// </summary>
        IAxisStatusData ServoAxisData { get; }
        ThreadSafeObservableCollection<IIndexerAlarm> TsActiveAlarms { get; }
        event EventHandler<bool> SequenceTableDownloaded;
        event EventHandler SequenceTableRebootRequired;
    }
}
