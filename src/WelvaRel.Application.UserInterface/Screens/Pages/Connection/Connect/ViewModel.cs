/*
 * Backs the connect sub-page. It keeps the chosen address text and parses it into an IPAddress,
 * and that parsed address enables the connect and ping commands. On connect, it moves the address
 * to the front of a saved recent-address list of at most five, then queues the connection. When
 * the product check finishes, it copies drive power into the active project and, if the check
 * reports false, shows either a mismatch prompt or an incompatible-product popup. Initialize must
 * run after composition has filled the imports, because it reads the project and indexer engine to
 * pick the starting address and the five displayed tags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Windows.Input;
using GaltaLix;
using GaltaLix.Threading;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.Connection;
using WelvaRel.IndexerCommunication;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Connection.Connect
{
    [Export]
    public class ViewModel : SubPageViewModel, IConnectViewModel
    {
        #region Fields

        private ProjectInfo.IProject _Project;
        private IApplicationViewModel _ApplicationViewModel;
        private IConnectMethod _ConnectMethod;
        private IDisconnectMethod _DisconnectMethod;
        private IPingTestMethod _PingTestMethod;
        private IEngineProperties _IndexerEngine;
        /// <summary>
        /// Derived from _SelectedIpAddress and null whenever that text does not parse; setting
        /// CurrentIpAddress directly does not change the selected text.
        /// </summary>
        private IPAddress _CurrentIpAddress;
        private string _SelectedIpAddress;
        /// <summary>
        /// Mirror of the saved recent list that the view binds to; it is rebuilt from settings
        /// rather than edited entry by entry.
        /// </summary>
        private ThreadSafeObservableCollection<string> _RecentIpAddresses;
        private ITag _HardwarePlatformTag;
        private ITag _SoftwareVersionTag;
        private ITag _FirmwarePlatformTag;
        private ITag _MacAddress1Tag;
        private ITag _MacAddress2Tag;

        #endregion // Fields

        #region Imports

        /// <summary>
        /// Popups chosen between in ConnectMethod_ProductCheckComplete when the product check
        /// reports false.
        /// </summary>
        [Import]
        private Popups.ConnectionMismatchPrompt.ViewModel ConnectionMismatchViewModel;
        [Import]
        private Popups.IncompatibleProduct.ViewModel IncompatibleProductViewModel;

        #endregion // Imports

        #region Properties

        /// <summary>
        /// Read from the entry assembly on each access, so it shows the running program's version.
        /// </summary>
        public string Version { get { return Assembly.GetEntryAssembly().GetName().Version.ToString(); } }

        [Import]
        public ProjectInfo.IProject Project
        {
            get { return _Project; }
            protected set { SetProperty(ref _Project, value); }
        }

        [Import]
        public IApplicationViewModel ApplicationViewModel
        {
            get { return _ApplicationViewModel; }
            protected set { SetProperty(ref _ApplicationViewModel, value); }
        }

        [Import]
        public IConnectMethod ConnectMethod
        {
            get { return _ConnectMethod; }
            protected set { SetProperty(ref _ConnectMethod, value); }
        }

        [Import]
        public IDisconnectMethod DisconnectMethod
        {
            get { return _DisconnectMethod; }
            protected set { SetProperty(ref _DisconnectMethod, value); }
        }

        [Import]
        public IPingTestMethod PingTestMethod
        {
            get { return _PingTestMethod; }
            protected set { SetProperty(ref _PingTestMethod, value); }
        }

        [Import]
        public IEngineProperties IndexerEngine
        {
            get { return _IndexerEngine; }
            protected set { SetProperty(ref _IndexerEngine, value); }
        }

        public IPAddress CurrentIpAddress
        {
            get { return _CurrentIpAddress; }
            set { SetProperty(ref _CurrentIpAddress, value); }
        }

        public string SelectedIpAddress
        {
            get { return _SelectedIpAddress; }
            set
            {
                SetProperty(ref _SelectedIpAddress, value);
                // The parsed address follows every change of the selected text. Text that is null,
                // empty, not four dot-separated parts or has a part that is not a byte gives null.
                CurrentIpAddress = ConvertStringToIpAddress(SelectedIpAddress);
            }
        }

        public ThreadSafeObservableCollection<string> RecentIpAddresses
        {
            get { return _RecentIpAddresses; }
            set { SetProperty(ref _RecentIpAddresses, value); }
        }

        public ITag HardwarePlatformTag
        {
            get { return _HardwarePlatformTag; }
            set { SetProperty(ref _HardwarePlatformTag, value); }
        }

        public ITag SoftwareVersionTag
        {
            get { return _SoftwareVersionTag; }
            set { SetProperty(ref _SoftwareVersionTag, value); }
        }

        public ITag FirmwarePlatformTag
        {
            get { return _FirmwarePlatformTag; }
            set { SetProperty(ref _FirmwarePlatformTag, value); }
        }

        public ITag MacAddress1Tag
        {
            get { return _MacAddress1Tag; }
            set { SetProperty(ref _MacAddress1Tag, value); }
        }

        public ITag MacAddress2Tag
        {
            get { return _MacAddress2Tag; }
            set { SetProperty(ref _MacAddress2Tag, value); }
        }

        #endregion // Properties

        #region Commands

        public ICommand ConnectCommand { get; private set; }
        public ICommand DisconnectCommand { get; private set; }
        public ICommand PingTestCommand { get; private set; }

        #endregion // Commands

        #region Constructors

        /// <summary>
        /// Only saved settings are read here, because composition fills imported members such as
        /// Project after construction, so anything needing them waits for Initialize.
        /// </summary>
        public ViewModel()
            : base()
        {
            // Connect and ping need an address that parses.
            ConnectCommand = new RelayCommand(p => ConnectAndUpdateRecentConnections(), c => CurrentIpAddress != null);
            // Disconnect has no guard and stays enabled whatever address is selected.
            DisconnectCommand = new RelayCommand(p => DisconnectMethod.Enqueue());
            PingTestCommand = new RelayCommand(p => PingTestMethod.Enqueue(CurrentIpAddress.ToString()), c => CurrentIpAddress != null);

            RecentIpAddresses = new ThreadSafeObservableCollection<string>();
            foreach (var ip in Properties.Settings.Default.RecentIpAddresses)
            {
                RecentIpAddresses.ThreadSafeAdd(ip);
            }
        }

        #endregion // Constructors

        #region Methods

        /// <summary>
        /// Prefers the project's last connected address and falls back to the newest recent entry;
        /// with neither, the selection is null, CurrentIpAddress stays null and Connect and Ping
        /// stay disabled.
        /// </summary>
        public override bool Initialize()
        {
            if (string.IsNullOrEmpty(Project.ActiveProject.LastConnectedIpAddress))
            {
                SelectedIpAddress = RecentIpAddresses.FirstOrDefault();
            }
            else
            {
                SelectedIpAddress = Project.ActiveProject.LastConnectedIpAddress;
            }

            // Each tag is looked up by Id in the engine's tag list, and an Id that is not present
            // leaves that property null.
            HardwarePlatformTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.HardwarePlatform);
            SoftwareVersionTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.SoftwareVersionNumber);
            FirmwarePlatformTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.FirmwarePlatform);
            MacAddress1Tag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.MACAddress1);
            MacAddress2Tag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.MACAddress2);

            return base.Initialize();
        }

        private IPAddress ConvertStringToIpAddress(string ipString)
        {
            if (!string.IsNullOrEmpty(ipString))
            {
                string[] parts = ipString.Split('.');
                byte[] address = new byte[4];
                if (parts.Length == 4)
                {
                    for (int i = 0; i < 4; ++i)
                    {
                        byte result;
                        if (byte.TryParse(parts[i], out result))
                        {
                            address[i] = result;
                        }
                        else
                        {
                            GaltaLix.Logging.EventLog.LogWarn("Invalid IP Address: {0}", ipString);
                            return null;
                        }
                    }
                    return new IPAddress(address);
                }
            }
            return null;
        }

        /// <summary>
        /// Called only from ConnectCommand, which is enabled only while CurrentIpAddress is not
        /// null.
        /// </summary>
        private void ConnectAndUpdateRecentConnections()
        {
            string ipAddress = CurrentIpAddress.ToString();

            // Remove IP address from collection to prevent duplicate addresses in list.
            if (Properties.Settings.Default.RecentIpAddresses.Contains(ipAddress))
            {
                Properties.Settings.Default.RecentIpAddresses.Remove(ipAddress);
            }
            // Example: connecting to C with [A,B,C,D,E] gives [C,A,B,D,E]; connecting to a new F
            // gives [F,A,B,C,D,E], which the loop below cuts to [F,A,B,C,D].
            Properties.Settings.Default.RecentIpAddresses.Insert(0, ipAddress);
            Project.ActiveProject.LastConnectedIpAddress = ipAddress;

            // Only store 5 most recently used ip addresses.
            while (Properties.Settings.Default.RecentIpAddresses.Count > 5)
            {
                // Index 5 is the sixth and oldest entry, removed repeatedly until five remain.
                Properties.Settings.Default.RecentIpAddresses.RemoveAt(5);
            }
            // Persists the list so the constructor reads it back the next time this view model is
            // built.
            Properties.Settings.Default.Save();

            // Cleared and refilled from settings so the bound list has exactly the saved order.
            RecentIpAddresses.ThreadSafeClear();
            foreach (var ip in Properties.Settings.Default.RecentIpAddresses)
            {
                RecentIpAddresses.ThreadSafeAdd(ip);
            }
            // Reselects the address just connected, now first; the setter re-parses it and keeps
            // CurrentIpAddress in step.
            SelectedIpAddress = RecentIpAddresses.FirstOrDefault();

            // Detaching before attaching keeps one subscription however many times Connect is
            // pressed, so the handler runs once per check.
            ConnectMethod.ProductCheckComplete -= ConnectMethod_ProductCheckComplete;
            ConnectMethod.ProductCheckComplete += ConnectMethod_ProductCheckComplete;
            // The connection is only queued here; its result arrives later through
            // ProductCheckComplete.
            ConnectMethod.Enqueue(ipAddress);
        }

        /// <summary>
        /// e is the outcome of the product check: true shows no popup, while false picks a popup
        /// from the hardware configuration.
        /// </summary>
        private void ConnectMethod_ProductCheckComplete(object sender, bool e)
        {
            // Drive power is copied into the project before the outcome is examined, so this
            // happens for both outcomes.
            Project.ActiveProject.AxisData.Options.Power = IndexerEngine.HardwareConfiguration.DrivePower;
            Project.ActiveProject.AxisData.Options.PermissableRegenWattage = Project.ActiveProject.AxisData.Options.PermissableRegenWattage;

            if (!e)
            {
                // A compatible product gets the prompt that lists which parts differ, and an
                // incompatible one gets the separate popup.
                if (IndexerEngine.HardwareConfiguration.ProductCompatible)
                {
                    // Each flag negates the matching value, so true means that part does not
                    // match.
                    ConnectionMismatchViewModel.ControllerMismatch = !IndexerEngine.HardwareConfiguration.ControllerMatch;
                    ConnectionMismatchViewModel.CommunicationMismatch = !IndexerEngine.HardwareConfiguration.CommunicationMatch;
                    ConnectionMismatchViewModel.MotorMismatch = !IndexerEngine.HardwareConfiguration.MotionMatch;

                    ApplicationViewModel.ChangePopup(ConnectionMismatchViewModel);
                }
                else
                {
                    ApplicationViewModel.ChangePopup(IncompatibleProductViewModel);
                }
            }
        }
        #endregion // Methods
    } // class ViewModel
} // namespace
