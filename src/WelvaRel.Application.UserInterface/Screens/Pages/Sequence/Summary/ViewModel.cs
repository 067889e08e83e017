/*
 * Summary sub-page view model that turns a chosen step into navigation. Assigning ActiveStep
 * passes that step's StepNumber to the imported sequence page view model's ChangeStepCommand.
 * Initialize clears the selection before the base initialization runs.
 */
using System.ComponentModel.Composition;
using WelvaRel.ProjectInfo;
using WelvaRel.UserInterface;

//Sequence/Summary

namespace WelvaRel.Application.UserInterface.Screens.Pages.Sequence.Summary
{
    [Export]
    public class ViewModel : SubPageViewModel, ISummaryViewModel
    {
        #region Private Fields

        private IProject _Project;
        private IStepData _ActiveStep;

        #endregion Private Fields

        #region Import

        [Import]
        public IProject Project
        {
            get { return _Project; }
            set { SetProperty(ref _Project, value); }
        }

        [Import]
        protected ISequencePageViewModel SequencePageViewModel;

        #endregion Import

        #region Public Properties

        public IStepData ActiveStep
        {
            get { return _ActiveStep; }
            set
            {
                // GoToStep runs on every assignment, even when SetProperty finds the value
                // unchanged, so choosing the same step again executes the command again.
                SetProperty(ref _ActiveStep, value);
                GoToStep();
            }
        }

        #endregion Public Properties

        #region Constructor

        #endregion Constructor

        #region Implemented Methods

        public override bool Initialize()
        {
            // Setting null resets the selection without navigating, because GoToStep skips a null
            // step.
            ActiveStep = null;
            return base.Initialize();
        }

        #endregion Implemented Methods

        #region Methods

        private void GoToStep()
        {
            if (ActiveStep != null) {
                SequencePageViewModel.ChangeStepCommand.Execute(ActiveStep.StepNumber);
            }
        }

        #endregion Methods
    }
}
