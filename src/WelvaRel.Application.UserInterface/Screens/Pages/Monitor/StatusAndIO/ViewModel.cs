/*
 * View model for the status and I/O sub-page, exported for composition with the project
 * configuration, engine properties and flag-reference popup imported. Initialize looks up the
 * engine tag whose Id equals Tags.SequenceActiveStep and exposes it as CurrentStepTag before base
 * initialization runs. The three sequence-state flags start false and only raise change
 * notifications through their setters. Nothing in this class assigns those flags.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using WelvaRel.ProjectInfo;
using WelvaRel.IndexerCommunication;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;
using GaltaLix;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Monitor.StatusAndIO
{
    [Export]
    public class ViewModel : SubPageViewModel
    {
        #region Backing Fields

        private IProject _Project;
        private IEngineProperties _IndexerEngine;

        private ITag _CurrentStepTag;
        /// <summary>
        /// These backing values stay false until something outside this class calls the public
        /// setters.
        /// </summary>
        private bool _IsSequencePaused;
        private bool _IsSequenceRunning;
        private bool _IsSequenceCanceled;

        #endregion

        #region imports

        [Import]
        protected IFlagReferenceViewModel FlagReferenceViewModel;

        #endregion

        #region Object representations
        
        //This is the representation of the config file that is stored on the engine
        [Import]
        public IProject Project
        {
            get { return _Project; }
            private set { SetProperty(ref _Project, value); }
        }

        //This holds the entire tag table, including all loaded flag information
        [Import]
        public IEngineProperties IndexerEngine
        {
            get { return _IndexerEngine; }
            set { SetProperty(ref _IndexerEngine, value); }
        }

        #endregion

        #region Indexer Sequence Tags

        #region CurrentStepTag

        public ITag CurrentStepTag
        {
            get { return _CurrentStepTag; }
            set { SetProperty(ref _CurrentStepTag, value); }
        }

        #endregion

        #region IsSequencePaused

        public bool IsSequencePaused
        {
            get { return _IsSequencePaused; }
            set { SetProperty(ref _IsSequencePaused, value); }
        }

        #endregion

        #region IsSequenceRunning

        public bool IsSequenceRunning
        {
            get { return _IsSequenceRunning; }
            set { SetProperty(ref _IsSequenceRunning, value); }
        }

        #endregion

        #region IsSequenceCanceled

        public bool IsSequenceCanceled
        {
            get { return _IsSequenceCanceled; }
            set { SetProperty(ref _IsSequenceCanceled, value); }
        }

        #endregion

        #endregion

        #region commands

        #region OpenFlagReference

        public ICommand OpenFlagReferenceCommand { get; private set; }

        #endregion

        #endregion

        public ViewModel()
        {
            // ApplicationViewModel and FlagReferenceViewModel are read when the command runs, so
            // composition must have supplied both by then.
            OpenFlagReferenceCommand = new RelayCommand(p => ApplicationViewModel.ChangePopup(FlagReferenceViewModel));
        }

        #region UserInterfaceEventHandlers

        public override bool Initialize()
        {
            // IndexerEngine must already be imported or this line throws. FirstOrDefault yields
            // null when no tag has that Id, so bindings to CurrentStepTag must tolerate null.
            CurrentStepTag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.SequenceActiveStep);

            return base.Initialize();
        }

        #endregion
    }
}
