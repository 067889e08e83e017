/*
 * Declares the indexer contract, which MEF exports from every class that implements it. Connect
 * and Disconnect open and close the link; Connect takes an address and a project.
 * HardwareConfiguration is get-only and exposes what was detected on the hardware. Each Send
 * method and each Read method takes the project whose axis, user data, drive parameter, sequence
 * or comment part moves between the program and the device.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using WelvaRel.IndexerCommunication;
using WelvaRel.ProjectInfo;

namespace WelvaRel.Info.IndexerCommunication
{
    /// <summary>
    /// The indexer engine's operations as the async methods call them.
    /// </summary>
    [InheritedExport]
    public interface IEngineInfo
    {
        ConnectionStatuses ConnectionStatus { get; set; }
        HardwareConfiguration HardwareConfiguration { get; }
        ICollection<ITag> IndexerTags { get; }
        bool Connect(string ipAddress, IProjectData projectData);
        void Disconnect();
        void Reboot();
        bool CreateCurrentParamFile(IProjectData projectData);
        void PingTest(string ipAddress);
        /// <summary>
        /// Takes the same IConfigFlag and IDriveInfo pair that
        /// HardwareConfiguration.CheckHardwareConfiguration compares the detected controller,
        /// communication and motion against.
        /// </summary>
        bool CheckProductType(string ipAddress, IConfigFlag configFlag, IDriveInfo driveFlag);
        void SetIpSettings(IpSettingTypes ipType, IpSettingPorts ipPort, string ipAddress);
        void ResetActiveAlarms();
        void ResetAlarmHistory();
        void SendAxisXml(IProjectData projectData);
        void SendUserDataXml(IProjectData projectData);
        void SendDriveParameterXml(IProjectData projectData);
        void SendSequenceTable(IProjectData projectData);
        /// <summary>
        /// Unlike the other Send methods, it takes the project and its file as strings, not an
        /// IProjectData.
        /// </summary>
        void SendComments(string project, string projectFile);
        void SendCurrentConfigurationName(IProjectData projectData);
        bool RestoreDefaultArchive(IConfigFlag configFlag);
        bool UpdateArchive(string archiveLocation);
        void ReadAxisXml(IProjectData projectData);
        void ReadUserDataXml(IProjectData projectData);
        void ReadDriveParameters(IProjectData projectData);
        void ReadSequenceTable(IProjectData projectData);
        string ReadComments(IProjectData projectData);
        /// <summary>
        /// Takes two projects, the current one and a new one, not the single project that the other
        /// methods take.
        /// </summary>
        void ParseAxisComments(IProjectData currentProjectData, IProjectData newProjectData);
        bool ParseDriveParameters(IProjectData projectData);
    }
}
