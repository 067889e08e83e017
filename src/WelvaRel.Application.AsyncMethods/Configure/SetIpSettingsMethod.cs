/*
 * Writes one group of the active project's Ethernet settings to the indexer as an asynchronous
 * operation. The IpSettingPorts argument picks the group, and its values are read from
 * Project.ActiveProject.AxisData.EthernetSettings when Run executes.
 */
using System.ComponentModel.Composition;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.Configure;
using WelvaRel.IndexerCommunication;
using WelvaRel.Info.IndexerCommunication;
using WelvaRel.ProjectInfo;

namespace WelvaRel.Application.AsyncMethods.Configure
{
    public class SetIpSettingsMethod : AsyncMethod<IpSettingPorts>, ISetIpSettingsMethod
    {
        #region Fields
        protected IEngineInfo IndexerEngine;
        #endregion

        #region Constructor
        [ImportingConstructor]
        public SetIpSettingsMethod(IThreadManager threadManager, IProject project, IEngineInfo indexerEngine) : base(threadManager, project)
        {
            IndexerEngine = indexerEngine;
        }
        #endregion

        #region Methods
        protected override void Run(IpSettingPorts ipPort)
        {
            // Any other IpSettingPorts value matches no case and sends nothing.
            switch (ipPort)
            {
                // Each port takes two writes, the address first and then the subnet mask, both
                // tagged with the same port value.
                case IpSettingPorts.PortA:
                    IndexerEngine.SetIpSettings(IpSettingTypes.IpAddress, ipPort, Project.ActiveProject.AxisData.EthernetSettings.PortA.IPAddress);
                    IndexerEngine.SetIpSettings(IpSettingTypes.SubnetMask, ipPort, Project.ActiveProject.AxisData.EthernetSettings.PortA.SubnetMask);
                    break;
                case IpSettingPorts.PortB:
                    IndexerEngine.SetIpSettings(IpSettingTypes.IpAddress, ipPort, Project.ActiveProject.AxisData.EthernetSettings.PortB.IPAddress);
                    IndexerEngine.SetIpSettings(IpSettingTypes.SubnetMask, ipPort, Project.ActiveProject.AxisData.EthernetSettings.PortB.SubnetMask);
                    break;
                case IpSettingPorts.Gateway:
                    // The gateway is a single setting rather than one per port, and the Gateway
                    // enum value itself is passed as the port argument.
                    IndexerEngine.SetIpSettings(IpSettingTypes.DefaultGateway, ipPort, Project.ActiveProject.AxisData.EthernetSettings.DefaultGateway);
                    break;
            }
        }
        #endregion
    }
}
