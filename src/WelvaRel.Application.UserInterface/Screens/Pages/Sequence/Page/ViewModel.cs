/*
 * View model for the sequence page, showing a summary sub-page or one numbered step from 1 to 200.
 * The single imported StepViewModel is reused for every step. ChangeStep deinitializes the current
 * sub-page, reinitializes the step view model with the new number and sets the header.
 * SelectableSteps is a window of ten consecutive step numbers. ChangeStep shifts it one number at
 * a time until the chosen step is inside, and JumpSteps shifts it by up to ten. The navigation
 * commands are enabled from the active step number and the window's edges.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using GaltaLix;
using GaltaLix.Threading;
using WelvaRel.Application.Resources.Strings;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Sequence.Page
{
    [Export]
    public class ViewModel : PageViewModel, ISequencePageViewModel
    {
        #region text

        #region string ActiveSubPageName

        private string _ActiveSubPageName;
        public string ActiveSubPageName
        {
            get { return _ActiveSubPageName; }
            set { SetProperty(ref _ActiveSubPageName, value); }
        }

        #endregion

        #region SelectableSteps

        /// <summary>
        /// Shifting adds at the end or inserts at index 0 while removing from the other end, so the
        /// window stays ten ascending consecutive numbers.
        /// </summary>
        private ThreadSafeObservableCollection<int> _SelectableSteps;
        public ThreadSafeObservableCollection<int> SelectableSteps
        {
            get { return _SelectableSteps; }
            set { SetProperty(ref _SelectableSteps, value); }
        }

        #endregion

        #region Application View Model

        #region ApplicationViewModel

        private IApplicationViewModel _ApplicationViewModel;
        [Import] // ApplicationViewModel - This is the parent of this view model, which is imported into all the popup view models
        public IApplicationViewModel ApplicationViewModel
        {
            get { return _ApplicationViewModel; }
            protected set { SetProperty(ref _ApplicationViewModel, value); }
        }

        #endregion

        #endregion

        #endregion

        #region imports

        [Import]
        protected IFlagReferenceViewModel FlagReferenceViewModel;
        [Import]
        protected IStepViewModel StepViewModel;
        [Import]
        protected ISummaryViewModel SummaryViewModel;

        #endregion

        #region commands

        #region ChangeToSummaryPage

        public ICommand ChangeToSummaryPageCommand { get; private set; }

        #endregion

        #region ChangeStep

        public ICommand ChangeStepCommand { get; private set; }

        #endregion

        #region NextStep

        public ICommand NextStepCommand { get; private set; }

        #endregion

        #region PreviousStep

        public ICommand PreviousStepCommand { get; private set; }

        #endregion

        #region JumpForward

        public ICommand JumpForwardCommand { get; private set; }

        #endregion

        #region JumpBackward

        public ICommand JumpBackwardCommand { get; private set; }

        #endregion

        #region OpenReferenceTable

        public ICommand OpenReferenceTableCommand { get; private set; }

        #endregion

        #endregion

        public ViewModel()
        {
            ChangeToSummaryPageCommand = new RelayCommand
                                         (
                                             p =>
                                             {
                                                 ChangeSubPage(SummaryViewModel);
                                                 ActiveSubPageName = Text.SequenceSummarySubPage_Header;
                                             },
                                             c => ActiveSubPage != SummaryViewModel
                                         );

            // When a step sub-page is active, the parameter must be a boxed int because it is
            // unboxed for comparison. The command is disabled only for the step already shown.
            ChangeStepCommand = new RelayCommand(ChangeStep, c => !(ActiveSubPage is IStepViewModel) || ((int)c != ((ActiveSubPage as IStepViewModel).ActiveStep.StepNumber)));

            // The 200 limit here matches the bound in ChangeToNextSubPage, and the previous
            // command likewise stops at 1.
            NextStepCommand = new RelayCommand
                              (
                                  p => ChangeToNextSubPage(),
                                  c => StepViewModel != null
                                       && StepViewModel.ActiveStep != null && StepViewModel.ActiveStep.StepNumber < 200
                              );

            PreviousStepCommand = new RelayCommand
                                  (
                                      p => ChangeToPreviousSubPage(),
                                      c => StepViewModel != null
                                           && StepViewModel.ActiveStep != null && StepViewModel.ActiveStep.StepNumber > 1
                                  );

            // This is enabled while steps remain above the window. For example, window 181–190 can
            // jump, but 191–200 cannot.
            JumpForwardCommand = new RelayCommand
                                  (
                                      p => JumpSteps(true),
                                      c => StepViewModel != null
                                           && StepViewModel.ActiveStep != null && SelectableSteps.Min() < 191
                                  );

            // The initial window 1–10 disables a backward jump.
            JumpBackwardCommand = new RelayCommand
                                  (
                                      p => JumpSteps(false),
                                      c => StepViewModel != null
                                           && StepViewModel.ActiveStep != null && SelectableSteps.Max() > 10
                                  );

            OpenReferenceTableCommand = new RelayCommand
                                        (
                                            p => ApplicationViewModel.ChangePopup(FlagReferenceViewModel)
                                        );

            SelectableSteps = new ThreadSafeObservableCollection<int>();
            for(var i=1; i<11; i++)
                SelectableSteps.ThreadSafeAdd(i);
        }

        #region methods

        #region changing subpages

        /// <summary>
        /// A first visit with nothing requested opens step 1. An active step is reinitialized on
        /// its own number, ignoring nextSubPage. Every other case goes to the base implementation.
        /// The method always returns true.
        /// </summary>
        public override bool Initialize(ISubPageViewModel nextSubPage)
        {
            if(ActiveSubPage == null && nextSubPage == null)
            {
                ChangeStep(1);
            }
            else if(ActiveSubPage is IStepViewModel)
            {
                ChangeStep((ActiveSubPage as IStepViewModel).ActiveStep.StepNumber);
            }
            else
            {
                base.Initialize(nextSubPage);
            }

            return true;
        }
        public override void ChangeToNextSubPage()
        {
            // StepViewModel and its ActiveStep must be non-null. The commands' CanExecute checks
            // this, but a direct call does not.
            if (StepViewModel.ActiveStep.StepNumber < 200)
                ChangeStep(StepViewModel.ActiveStep.StepNumber + 1);
        }
        public override void ChangeToPreviousSubPage()
        {
            if (StepViewModel.ActiveStep.StepNumber > 1)
                ChangeStep(StepViewModel.ActiveStep.StepNumber - 1);
        }

        #endregion

        #region helpers

        private void ChangeStep(object stepNumber)
        {
            // The outgoing sub-page is deinitialized even when it is the same step view model
            // about to be reinitialized.
            if (ActiveSubPage != null)
                ActiveSubPage.Deinitialize();

            if (stepNumber is int)
            {
                var step = (int)stepNumber;

                ActiveSubPageName = string.Format(Text.SequenceStepSubPage_Header, step);
                ActiveSubPage = StepViewModel;

                ((ActiveSubPage as IStepViewModel)).Initialize(step);

                // This range check bounds the loop: inside 1–200, each pass shifts the window one
                // number toward the step until the window contains it.
                if (step > 0 && step <= 200)
                {
                    while (!SelectableSteps.Contains(step))
                    {
                        // Example: for window 1–10 and step 13, three passes remove 1, 2 and 3 and
                        // append 11, 12 and 13, leaving 4–13.
                        if (step > SelectableSteps.Max() && step <= 200)
                        {
                            SelectableSteps.ThreadSafeRemove(SelectableSteps.Min());
                            SelectableSteps.ThreadSafeAdd(SelectableSteps.Max() + 1);
                        }
                        else if (step < SelectableSteps.Min() && step >= 1)
                        {
                            // Shifting down mirrors this: for window 11–20 and step 9, 20 then 19
                            // are removed and 10 then 9 inserted at the front, leaving 9–18.
                            SelectableSteps.ThreadSafeRemove(SelectableSteps.Max());
                            SelectableSteps.ThreadSafeInsert(0, SelectableSteps.Min() - 1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The window shifts by up to ten numbers, one at a time, skipping any beyond 200 or below
        /// 1. Near the ends it therefore moves less. From 185–194 forward, only i = 195..200 pass,
        /// giving 191–200.
        /// </summary>
        private void JumpSteps(bool jumpForward)
        {
            if (jumpForward)
            {
                var max = SelectableSteps.Max() + 1;

                for (var i = max; i < max + 10; i++)
                {
                    if (i < 201)
                    {
                        SelectableSteps.ThreadSafeRemove(SelectableSteps.Min());
                        SelectableSteps.ThreadSafeAdd(i);
                    }
                }
            }
            else
            {
                // Backward example: window 6–15 gives min 5, and only i = 5..1 pass, so the window
                // becomes 1–10.
                var min = SelectableSteps.Min() - 1;

                for (var i = min; i > min - 10; i--)
                {
                    if (i > 0)
                    {
                        SelectableSteps.ThreadSafeRemove(SelectableSteps.Max());
                        SelectableSteps.ThreadSafeInsert(0, i);
                    }
                }
            }

            // Both directions open the window's lowest step. It is already in the window, so
            // ChangeStep shifts nothing further.
            ChangeStep(SelectableSteps.Min());
        }

        #endregion

        #endregion
    }
}
