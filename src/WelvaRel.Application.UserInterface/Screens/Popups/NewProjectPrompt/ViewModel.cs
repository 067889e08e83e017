/*
 * Collects the choices for a new project (product, motion type and voltage). On Continue it turns
 * them into a controller type, communication type, motion type and voltage tuple and sends it
 * through PopupClosed. ContinueCommand is the only path to that event in this class. The product
 * selection decides the first two tuple items, while the other two pass through unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Input;
using GaltaLix;
using GaltaLix.Events;
using WelvaRel.Application.UserInterface;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.AxisInfo;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Popups.NewProjectPrompt
{
    [Export]
    public class ViewModel : PopupViewModel, INewProjectPromptViewModel
    {

        #region Properties

        private IProject _Project;
        [Import]
        public IProject Project
        {
            get { return _Project; }
            private set { SetProperty(ref _Project, value, "Project"); }
        }

        private ProductSelectionTypes _ProductSelectionType;
        public ProductSelectionTypes ProductSelectionType
        {
            get { return _ProductSelectionType; }
            set { SetProperty(ref _ProductSelectionType, value, "ProductSelectionType"); }
        }

        /// <summary>
        /// Fixed list of voltage labels built in the constructor; nothing in this class maps these
        /// strings to TempVoltageType.
        /// </summary>
        public List<string> VoltageCollection { get; set; }
        
        private LoadTypes _MotionType;
        public LoadTypes MotionType
        {
            get { return _MotionType; }
            set { SetProperty(ref _MotionType, value, "MotionType"); }
        }

        /// <summary>
        /// Not set in the constructor, so it starts at the enum's default value until the view
        /// assigns it.
        /// </summary>
        private VoltageTypes _TempVoltageType;
        public VoltageTypes TempVoltageType
        {
            get { return _TempVoltageType; }
            set { SetProperty(ref _TempVoltageType, value, "TempVoltageType"); }
        }
        #endregion


        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary> 
        public ViewModel()
            : base()
        {
            ContinueCommand = new RelayCommand(p => NewProject());
            // With these defaults, pressing Continue at once sends (Indexer, USB, Rotary, default
            // voltage).
            ProductSelectionType = ProductSelectionTypes.Indexer;
            MotionType = LoadTypes.Rotary;
            VoltageCollection = new List<string> { "100v", "200v", "400v" };
        }
        #endregion


        public ICommand ContinueCommand { get; private set; }

        /// <summary>
        /// Tuple items in order: controller type, communication type, motion type, voltage type.
        /// </summary>
        public event EventHandler<Tuple<ControllerTypes, CommunicationTypes, LoadTypes, VoltageTypes>> PopupClosed;


        /// <summary>
        /// Protected, so a subclass can call it; ContinueCommand invokes it and ignores the command
        /// parameter.
        /// </summary>
        protected void NewProject()
        {

            // hide the screen
            CloseCurrentPopup();

            // The popup closes before PopupClosed fires, so handlers run with it already gone.
            // iPOSRenvarelV2 gives iPOS over USB and iPOS360EC gives iPOS over ECAT.
            switch (ProductSelectionType)
            {
                case ProductSelectionTypes.iPOSRenvarelV2 :
                   EventHelper.FireEvent(this,PopupClosed, new Tuple<ControllerTypes, CommunicationTypes, LoadTypes, VoltageTypes>(ControllerTypes.iPOS, CommunicationTypes.USB,MotionType,TempVoltageType));
                   break;
                case ProductSelectionTypes.iPOS360EC :
                   EventHelper.FireEvent(this, PopupClosed, new Tuple<ControllerTypes, CommunicationTypes, LoadTypes, VoltageTypes>(ControllerTypes.iPOS, CommunicationTypes.ECAT,MotionType,TempVoltageType));
                   break;
                // Every other selection, Indexer included, maps to Indexer over USB.
                default : 
                   EventHelper.FireEvent(this, PopupClosed, new Tuple<ControllerTypes, CommunicationTypes, LoadTypes, VoltageTypes>(ControllerTypes.Indexer, CommunicationTypes.USB,MotionType,TempVoltageType));
                   break;
            }
        }
    }
}
