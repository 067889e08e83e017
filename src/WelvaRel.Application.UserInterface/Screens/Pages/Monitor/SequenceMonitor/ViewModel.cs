using GaltaLix;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using WelvaRel.ProjectInfo;
using WelvaRel.IndexerCommunication;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Monitor.SequenceMonitor
{
    /// <summary>
    /// Sub-page that shows the sequence step currently running on the engine.
    /// </summary>
    [Export]
    public class ViewModel : SubPageViewModel
    {
        #region Properties

        #region Project config parameters

        private IProject _Project;
        [Import] // This is the representation of the config file that is stored on the engine
        public IProject Project
        {
            get { return _Project; }
            private set { SetProperty(ref _Project, value); }
        }
        #endregion

        //This is the parent of this view model, which is imported into all the popup view models
        private IApplicationViewModel _ApplicationViewModel;
        [Import]
        public IApplicationViewModel ApplicationViewModel
        {
            get { return _ApplicationViewModel; }
            protected set { SetProperty(ref _ApplicationViewModel, value); }
        }

        #endregion

        #region imports

        [Import]
        protected IFlagReferenceViewModel FlagReferenceViewModel;

        #endregion

        #region Object representations

        /// <summary>
        /// This holds the entire tag table, including all loaded flag information
        /// </summary>
        #region IndexerEngine

        private IEngineProperties _IndexerEngine;
        [Import]
        public IEngineProperties IndexerEngine
        {
            get { return _IndexerEngine; }
            set { SetProperty(ref _IndexerEngine, value); }
        }
        #endregion

        /// <summary>
        /// This represents an IndexerTag that contains the currently running sequence step
        /// </summary>
        #region SequenceActiveStepTag

        private ITag _SequenceActiveStepTag;
        public ITag SequenceActiveStepTag
        {
            get { return _SequenceActiveStepTag; }
            set { SetProperty(ref _SequenceActiveStepTag, value); }
        }

        /// <summary>
        /// This represents a step within a sequence of steps running on the engine
        /// </summary>
        #region ActiveStep

        private IStepData _ActiveStep;
        public IStepData ActiveStep
        {
            get { return _ActiveStep; }
            set { SetProperty(ref _ActiveStep, value); }
        }

        #endregion

        #endregion

        #endregion

        #region commands

        #region OpenReferenceTable

        public ICommand OpenReferenceTableCommand { get; private set; }

        #endregion

        #endregion

        public ViewModel()
        {
            // The parent view model and the popup target are read when the command runs, so
            // imports set after construction are in place.
            OpenReferenceTableCommand = new RelayCommand
                                        (
                                            p => ApplicationViewModel.ChangePopup(FlagReferenceViewModel)
                                        );
        }

        #region UserInterfaceEventHandlers

        /// <summary>
        /// This is the same lookup as the status page. It is redone on every Initialize and gives
        /// null when the tag table has no CurrentStep tag. It needs IndexerEngine already imported.
        /// Setting the tag before base.Initialize means it is in place while the base runs.
        /// </summary>
        public override bool Initialize()
        {
            SequenceActiveStepTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.SequenceActiveStep);

            return base.Initialize();
        }

        #endregion
    }
}
