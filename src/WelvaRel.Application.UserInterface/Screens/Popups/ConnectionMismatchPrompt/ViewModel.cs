/*
 * Popup that holds three mismatch flags (controller, communication, motor) and offers to update
 * the project. Each flag raises change notification through SetProperty, so the bound view follows
 * any assignment. UpdateProjectCommand queues a project reconfiguration, then a reconnect to the
 * active project's last connected IP address, and then closes the popup. The project, engine and
 * both queued methods are composition imports.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using GaltaLix;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.AsyncMethods.Connection;
using WelvaRel.IndexerCommunication;
using WelvaRel.UserInterface.Popups;
using WelvaRel.ProjectInfo;
using Action = System.Action;

namespace WelvaRel.Application.UserInterface.Screens.Popups.ConnectionMismatchPrompt
{
    [Export]
    public class ViewModel : PopupViewModel, IConnectionMismatchPromptViewModel
    {
        #region ControllerMismatch Property

        /// <summary>
        /// Nothing in this class assigns the three mismatch flags. A caller must set them through
        /// the public setters before the popup is shown so the bound view reflects them.
        /// </summary>
        private bool _ControllerMismatch;
        public bool ControllerMismatch
        {
            get { return _ControllerMismatch; }
            set { SetProperty(ref _ControllerMismatch, value); }
        }

        #endregion

        #region CommunicationMismatch Property

        private bool _CommunicationMismatch;
        public bool CommunicationMismatch
        {
            get { return _CommunicationMismatch; }
            set { SetProperty(ref _CommunicationMismatch, value); }
        }

        #endregion

        #region MotorMismatch Property

        private bool _MotorMismatch;
        public bool MotorMismatch
        {
            get { return _MotorMismatch; }
            set { SetProperty(ref _MotorMismatch, value); }
        }

        #endregion


        #region Project Property

        private IProject _Project;
        [Import]
        public IProject Project
        {
            get { return _Project; }
            set { SetProperty(ref _Project, value); }
        }

        #endregion

        #region IndexerEngine Property

        private IEngineProperties _IndexerEngine;
        [Import]
        public IEngineProperties IndexerEngine
        {
            get { return _IndexerEngine; }
            set { SetProperty(ref _IndexerEngine, value); }
        }

        #endregion
    
        #region ReconfigureProjectMethod Property
        private IReconfigureProjectMethod _ReconfigureProjectMethod;
        [Import]
        public IReconfigureProjectMethod ReconfigureProjectMethod
        {
            get { return _ReconfigureProjectMethod; }
            set { SetProperty(ref _ReconfigureProjectMethod, value); }
        }
        #endregion

        #region ConnectMethod Property
        private IConnectMethod _ConnectMethod;
        [Import]
        public IConnectMethod ConnectMethod
        {
            get { return _ConnectMethod; }
            set { SetProperty(ref _ConnectMethod, value); }
        }
        #endregion

        #region Commands
        public ICommand UpdateProjectCommand { get; private set; }

        #endregion

        public ViewModel()
        {
            UpdateProjectCommand = new RelayCommand((p) =>
            {
                UpdateProjectConfiguration();
            });
        }

        /// <summary>
        /// Public, so it can be called without the command. The reconfigure request enters the
        /// queue ahead of the connect request.
        /// </summary>
        public void UpdateProjectConfiguration()
        {
            ReconfigureProjectMethod.Enqueue();
            // Reads the address when the method runs, so Project and its ActiveProject must be
            // non-null here. If either is null, this throws after the reconfigure is already
            // queued and before the popup closes.
            ConnectMethod.Enqueue(Project.ActiveProject.LastConnectedIpAddress);
            CloseCurrentPopup();
        }
    }
}
