/*
 * The view model behind the Ethernet settings page. MEF imports supply the project, the engine's
 * properties, the application view model, the IP-settings method and the reboot popup. On
 * Initialize it copies the engine's port A and port B addresses, subnet masks and default gateway
 * into the active project, unless the project is waiting for a reboot. Each of its three commands
 * queues port A, port B or the gateway on the IP-settings method and then shows the reboot popup.
 */
using System.Net;
using System.Windows.Input;
using GaltaLix;
using WelvaRel.AsyncMethods.Configure;
using WelvaRel.IndexerCommunication;
using WelvaRel.ProjectInfo;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Configure.EthernetSettings
{
    [System.ComponentModel.Composition.Export]
    public class ViewModel : SubPageViewModel, IEthernetSettingsViewModel
    {
        private IProject _Project;
        private IEngineProperties _IndexerEngine;
        private IApplicationViewModel _ApplicationViewModel;
        private ISetIpSettingsMethod _SetIpSettingsMethod;

        /// <summary>
        /// Imported as a field, not a property, and used only as the popup shown after a setting is
        /// queued.
        /// </summary>
        [System.ComponentModel.Composition.Import]
        protected IRebootRequiredViewModel RebootRequiredViewModel;

        [System.ComponentModel.Composition.Import]
        public IProject Project
        {
            get { return _Project; }
            protected set { SetProperty(ref _Project, value); }
        }

        [System.ComponentModel.Composition.Import]
        public IEngineProperties IndexerEngine
        {
            get { return _IndexerEngine; }
            protected set { SetProperty(ref _IndexerEngine, value); }
        }

        [System.ComponentModel.Composition.Import]
        public IApplicationViewModel ApplicationViewModel
        {
            get { return _ApplicationViewModel; }
            protected set { SetProperty(ref _ApplicationViewModel, value); }
        }

        [System.ComponentModel.Composition.Import]
        public ISetIpSettingsMethod SetIpSettingsMethod
        {
            get { return _SetIpSettingsMethod; }
            set { SetProperty(ref _SetIpSettingsMethod, value); }
        }

        public ICommand UpdatePortACommand { get; private set; }
        public ICommand UpdatePortBCommand { get; private set; }
        public ICommand UpdateGatewayCommand { get; private set; }

        /// <summary>
        /// Each command ignores its parameter and passes a fixed port to UpdateIpSettings.
        /// </summary>
        public ViewModel()
        {
            UpdatePortACommand = new RelayCommand(p => UpdateIpSettings(IpSettingPorts.PortA));
            UpdatePortBCommand = new RelayCommand(p => UpdateIpSettings(IpSettingPorts.PortB));
            UpdateGatewayCommand = new RelayCommand(p => UpdateIpSettings(IpSettingPorts.Gateway));
        }

        /// <summary>
        /// IndexerEngine and Project are read without null checks, so the imports must be filled
        /// before this runs.
        /// </summary>
        public override bool Initialize()
        {
            // The project is refreshed from the controller only while the link is up, when the
            // engine holds the addresses it read. While connecting they are not read yet and while
            // disconnecting they are being cleared, so the project keeps the addresses it holds.
            if (IndexerEngine.ConnectionStatus == ConnectionStatuses.Connected ||
                IndexerEngine.ConnectionStatus == ConnectionStatuses.Updating ||
                IndexerEngine.ConnectionStatus == ConnectionStatuses.DownloadingFiles)
            {
                // While RebootRequired is true, the project keeps its own addresses rather than
                // taking the engine's.
                if (!Project.RebootRequired)
                {
                    Project.ActiveProject.AxisData.EthernetSettings.PortA.IPAddress = IndexerEngine.PortAIpAddress;
                    Project.ActiveProject.AxisData.EthernetSettings.PortA.SubnetMask = IndexerEngine.PortASubnetMask;
                    Project.ActiveProject.AxisData.EthernetSettings.PortB.IPAddress = IndexerEngine.PortBIpAddress;
                    Project.ActiveProject.AxisData.EthernetSettings.PortB.SubnetMask = IndexerEngine.PortBSubnetMask;
                    Project.ActiveProject.AxisData.EthernetSettings.DefaultGateway = IndexerEngine.DefaultGateway;
                }
            }

            // The base initialization runs after the copy, and its result is what this method
            // returns.
            return base.Initialize();
        }

        private void UpdateIpSettings(IpSettingPorts ipPorts)
        {
            // The port is queued before the popup opens, so the setting is already waiting on the
            // method whenever the popup is shown.
            SetIpSettingsMethod.Enqueue(ipPorts);
            ApplicationViewModel.ChangePopup(RebootRequiredViewModel);
        }

    }
}
