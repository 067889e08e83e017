/*
 * Backs the editor for a single sequence step. Initialize(stepNumber) finds the step in the active
 * project's sequence and picks which move types it may offer. It also works out whether the step
 * is the first or second half of a blended move, and loads the step's move type without running
 * the move-type rules. Each later MoveType change goes through SetMoveTypeSpecificInfo, which
 * writes the type into the step; a blended first move also takes over step N+1, either at once
 * when nothing would be overwritten or after the data-warning prompt is accepted. Commands open
 * flag and step pickers, whose result on close is written into the field named by the
 * caller-button number, and queue paste and clear operations whose completion re-applies the
 * step's move type through the setter.
 */
using GaltaLix;
using GaltaLix.Logging;
using WelvaRel.AsyncMethods.FileManagementCommunication;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.StepInfo;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Sequence.Step
{
    /// <summary>
    /// Exported through MEF; the [Import] members are filled by the container after the constructor
    /// runs, so the command lambdas built in the constructor touch them only when executed.
    /// </summary>
    [Export]
    public class ViewModel : SubPageViewModel, IStepViewModel
    {
        [Import]
        public WelvaRel.ProjectInfo.IProject Project
        {
            get { return _Project; }
            protected set { SetProperty(ref _Project, value); }
        }

        [Import]
        public WelvaRel.UserInterface.IApplicationViewModel ApplicationViewModel
        {
            get { return _ApplicationViewModel; }
            protected set { SetProperty(ref _ApplicationViewModel, value); }
        }

        /// <summary>
        /// The step being edited, found by number in Initialize; almost every method here
        /// dereferences it without a null check, so Initialize must run with an existing step
        /// number before MoveType or any command is used.
        /// </summary>
        public WelvaRel.ProjectInfo.IStepData ActiveStep
        {
            get { return _ActiveStep; }
            set { SetProperty(ref _ActiveStep, value); }
        }
        /// <summary>
        /// Source for PasteStepCommand; while it is null the paste command cannot execute, and a
        /// paste sets it back to null so each copy is pasted once.
        /// </summary>
        public WelvaRel.ProjectInfo.IStepData CopiedStep
        {
            get { return _CopiedStep; }
            set { SetProperty(ref _CopiedStep, value); }
        }
        /// <summary>
        /// Move type held before the latest MoveType assignment; the default branch of
        /// SetMoveTypeSpecificInfo reads it to tell whether a blend first move was just left, and a
        /// declined warning prompt restores it.
        /// </summary>
        public WelvaRel.ProjectInfo.StepInfo.MoveTypes PreviousMoveType
        {
            get { return _PreviousMoveType; }
            set { SetProperty(ref _PreviousMoveType, value); }
        }
        public WelvaRel.ProjectInfo.StepInfo.MoveTypes MoveType
        {
            get { return _MoveType; }
            set
            {
                // Captured before the overwrite so the rules see both the old and new type.
                // Example: switching from BlendedMoveFirstMove to Normal leaves PreviousMoveType
                // at BlendedMoveFirstMove, which makes SetMoveTypeSpecificInfo set step N+1 to
                // NoMove.
                PreviousMoveType = _MoveType;
                SetProperty(ref _MoveType, value);
                // Only steps numbered 200 or lower run the rules; for higher steps the setter
                // changes the property alone and nothing is written into ActiveStep.Move.
                if ((ActiveStep.StepNumber) <= 200)
                {
                    //Special Rules for Blend
                    SetMoveTypeSpecificInfo();
                }
            }
        }
        /// <summary>
        /// Which flag field the flag picker was opened for: 1 pre-move wait, 2 pre-move set, 3
        /// post-move set, 4 post-move wait, 5 jump branch. Zero or any other value makes the popup
        /// handler write nothing.
        /// </summary>
        public int FlagCallerButton
        {
            get { return _FlagCallerButton; }
            set { SetProperty(ref _FlagCallerButton, value); }
        }
        /// <summary>
        /// Which branch target the step picker was opened for: 1 the true branch, 2 the false
        /// branch; other values write nothing.
        /// </summary>
        public int StepCallerButton
        {
            get { return _StepCallerButton; }
            set { SetProperty(ref _StepCallerButton, value); }
        }
        
        /// <summary>
        /// Choices offered to the view; set flags list only High, Negated and Off, while wait flags
        /// also allow All and OR.
        /// </summary>
        public ObservableCollection<WelvaRel.ProjectInfo.StepInfo.FlagStates> SetFlagStates { get { return _SetFlagStates; } set { SetProperty(ref _SetFlagStates, value); } }
        public ObservableCollection<WelvaRel.ProjectInfo.StepInfo.FlagStates> WaitFlagStates { get { return _WaitFlagStates; } set { SetProperty(ref _WaitFlagStates, value); } }
        public ObservableCollection<WelvaRel.ProjectInfo.StepInfo.MoveTypes> MoveTypes { get { return _MoveTypes; } set { SetProperty(ref _MoveTypes, value); } }
        public ObservableCollection<WelvaRel.ProjectInfo.StepInfo.MoveDirections> MoveDirections { get { return _MoveDirections; } set { SetProperty(ref _MoveDirections, value); } }

        /// <summary>
        /// Queued operations whose completion is reported through StepCleared and StepPasted, which
        /// this class handles to re-apply the move type.
        /// </summary>
        [Import]
        public WelvaRel.AsyncMethods.FileManagementCommunication.IClearStepMethod ClearStepMethod
        {
            get { return _ClearStepMethod; }
            protected set { SetProperty(ref _ClearStepMethod, value); }
        }
        [Import]
        public WelvaRel.AsyncMethods.FileManagementCommunication.IPasteStepMethod PasteStepMethod
        {
            get { return _PasteStepMethod; }
            protected set { SetProperty(ref _PasteStepMethod, value); }
        }
        /// <summary>
        /// Popup view models shown through ApplicationViewModel.ChangePopup; their results are read
        /// when PopupDisplayPropertyChanged reports the popup closing.
        /// </summary>
        [Import]
        protected WelvaRel.UserInterface.Popups.IFlagReferenceViewModel FlagReferenceViewModel;
        [Import]
        protected WelvaRel.UserInterface.Popups.IStepReferenceViewModel StepReferenceViewModel;
        [Import]
        protected WelvaRel.UserInterface.Popups.IDataWarningPromptViewModel DataWarningPromptViewModel;

        public System.Windows.Input.ICommand OpenFlagReferenceCommand { get; private set; }
        public System.Windows.Input.ICommand OpenStepReferenceCommand { get; private set; }
        public System.Windows.Input.ICommand CopyStepCommand { get; private set; }
        public System.Windows.Input.ICommand PasteStepCommand { get; private set; }
        public System.Windows.Input.ICommand ClearStepCommand { get; private set; }

        /// <summary>
        /// Set when BlendedMoveFirstMove is chosen or loaded as a first half, and cleared when
        /// another type is chosen or the warning prompt is declined.
        /// </summary>
        public bool IsBlendedMovePartOne
        {
            get { return _IsBlendedMovePartOne; }
            set
            {
                SetProperty(ref _IsBlendedMovePartOne, value);
            }
        }
        /// <summary>
        /// True when this step and step N-1 both hold BlendedMoveFirstMove, which is how a
        /// confirmed blend leaves the pair. Only Initialize sets it true.
        /// </summary>
        public bool IsBlendedMovePartTwo
        {
            get { return _IsBlendedMovePartTwo; }
            set
            {
                SetProperty(ref _IsBlendedMovePartTwo, value);
            }
        }
        private WelvaRel.ProjectInfo.IProject _Project;
        private WelvaRel.UserInterface.IApplicationViewModel _ApplicationViewModel;
        private WelvaRel.ProjectInfo.IStepData _ActiveStep;
        private WelvaRel.ProjectInfo.IStepData _CopiedStep;
        private WelvaRel.ProjectInfo.StepInfo.MoveTypes _PreviousMoveType;
        private WelvaRel.ProjectInfo.StepInfo.MoveTypes _MoveType;
        private int _FlagCallerButton;
        private int _StepCallerButton;
        private System.Collections.ObjectModel.ObservableCollection<WelvaRel.ProjectInfo.StepInfo.FlagStates> _SetFlagStates;
        private System.Collections.ObjectModel.ObservableCollection<WelvaRel.ProjectInfo.StepInfo.FlagStates> _WaitFlagStates;
        private System.Collections.ObjectModel.ObservableCollection<WelvaRel.ProjectInfo.StepInfo.MoveTypes> _MoveTypes;
        private System.Collections.ObjectModel.ObservableCollection<WelvaRel.ProjectInfo.StepInfo.MoveDirections> _MoveDirections;

        private WelvaRel.AsyncMethods.FileManagementCommunication.IClearStepMethod _ClearStepMethod;
        private WelvaRel.AsyncMethods.FileManagementCommunication.IPasteStepMethod _PasteStepMethod;
        private bool _IsBlendedMovePartOne;
        private bool _IsBlendedMovePartTwo;

        public ViewModel()
            : base()
        {
            OpenFlagReferenceCommand = new RelayCommand(p =>
            {
                // Detaching before attaching keeps a single subscription, so reopening the picker
                // does not make one close write the selection twice.
                ApplicationViewModel.PopupDisplayPropertyChanged -= ApplicationViewModel_PopupDisplayPropertyChanged;
                ApplicationViewModel.PopupDisplayPropertyChanged += ApplicationViewModel_PopupDisplayPropertyChanged;
                ApplicationViewModel.ChangePopup(FlagReferenceViewModel);

                // The command parameter names the target field; a non-int parameter gives 0, which
                // the popup handler ignores.
                if (p is int) { FlagCallerButton = (int)p; }
                else { FlagCallerButton = 0; }
                // The picker receives the same caller number after it is shown.
                FlagReferenceViewModel.CallerButton = FlagCallerButton;
            });

            OpenStepReferenceCommand = new RelayCommand(p =>
            {
                ApplicationViewModel.PopupDisplayPropertyChanged -= ApplicationViewModel_PopupDisplayPropertyChanged;
                ApplicationViewModel.PopupDisplayPropertyChanged += ApplicationViewModel_PopupDisplayPropertyChanged;
                ApplicationViewModel.ChangePopup(StepReferenceViewModel);

                if (p is int) { StepCallerButton = (int)p; }
                else { StepCallerButton = 0; }
            });

            // Remembers the current step as the paste source; the non-null value is what the paste
            // command's can-execute check tests.
            CopyStepCommand = new RelayCommand(p =>
            {
                CopiedStep = null;
                CopiedStep = ActiveStep;
            });

            PasteStepCommand = new RelayCommand(p =>
            {
                PasteStepMethod.StepPasted -= PasteStepMethod_StepPasted;
                PasteStepMethod.StepPasted += PasteStepMethod_StepPasted;
                // Queues a paste of the copied step onto the current one; the copy is dropped
                // straight away, so pasting again needs another copy.
                PasteStepMethod.Enqueue(CopiedStep, ActiveStep);
                CopiedStep = null;
            },
            (p) => CopiedStep != null);

            ClearStepCommand = new RelayCommand(p =>
            {
                ClearStepMethod.StepCleared -= ClearStepMethod_StepCleared;
                ClearStepMethod.StepCleared += ClearStepMethod_StepCleared;
                // The clear runs through the queue; StepCleared then pushes the step's resulting
                // move type back through the MoveType setter.
                ClearStepMethod.Enqueue(ActiveStep);
            });

            WaitFlagStates = new ObservableCollection<ProjectInfo.StepInfo.FlagStates>() { ProjectInfo.StepInfo.FlagStates.High, ProjectInfo.StepInfo.FlagStates.Negated, ProjectInfo.StepInfo.FlagStates.All, ProjectInfo.StepInfo.FlagStates.OR, ProjectInfo.StepInfo.FlagStates.Off };
            SetFlagStates = new ObservableCollection<ProjectInfo.StepInfo.FlagStates>() { ProjectInfo.StepInfo.FlagStates.High, ProjectInfo.StepInfo.FlagStates.Negated, ProjectInfo.StepInfo.FlagStates.Off };
            // Default move-type list, the same one Initialize gives steps below 200.
            MoveTypes = new ObservableCollection<ProjectInfo.StepInfo.MoveTypes>() { ProjectInfo.StepInfo.MoveTypes.Normal, ProjectInfo.StepInfo.MoveTypes.MoveToTaughtTarget, ProjectInfo.StepInfo.MoveTypes.BlendedMoveFirstMove, ProjectInfo.StepInfo.MoveTypes.BlendedMoveSecondMove, ProjectInfo.StepInfo.MoveTypes.GuidedMove, ProjectInfo.StepInfo.MoveTypes.NoMove, ProjectInfo.StepInfo.MoveTypes.CalibrateZZeroPoint, ProjectInfo.StepInfo.MoveTypes.CalibrateZZeroBlockRelease };
            MoveDirections = new ObservableCollection<ProjectInfo.StepInfo.MoveDirections>() { ProjectInfo.StepInfo.MoveDirections.ClockwisePosition, ProjectInfo.StepInfo.MoveDirections.CounterClockwisePosition, ProjectInfo.StepInfo.MoveDirections.AbsolutePosition };
        }

        public void Initialize(int stepNumber)
        {
            Initialize();
            // Steps below 200 get every move type; step 200 loses BlendedMoveFirstMove, whose
            // rules read and write step N+1; above 200 the list is null and the MoveType setter
            // skips the rules.
            if (stepNumber < 200)
            {
                MoveTypes = new ObservableCollection<ProjectInfo.StepInfo.MoveTypes>() { ProjectInfo.StepInfo.MoveTypes.Normal, ProjectInfo.StepInfo.MoveTypes.MoveToTaughtTarget, ProjectInfo.StepInfo.MoveTypes.BlendedMoveFirstMove, ProjectInfo.StepInfo.MoveTypes.BlendedMoveSecondMove, ProjectInfo.StepInfo.MoveTypes.GuidedMove, ProjectInfo.StepInfo.MoveTypes.NoMove, ProjectInfo.StepInfo.MoveTypes.CalibrateZZeroPoint, ProjectInfo.StepInfo.MoveTypes.CalibrateZZeroBlockRelease };
            }
            else if(stepNumber == 200)
            {
                MoveTypes = new ObservableCollection<ProjectInfo.StepInfo.MoveTypes>() { ProjectInfo.StepInfo.MoveTypes.Normal, ProjectInfo.StepInfo.MoveTypes.MoveToTaughtTarget, ProjectInfo.StepInfo.MoveTypes.BlendedMoveSecondMove, ProjectInfo.StepInfo.MoveTypes.GuidedMove, ProjectInfo.StepInfo.MoveTypes.NoMove, ProjectInfo.StepInfo.MoveTypes.CalibrateZZeroPoint, ProjectInfo.StepInfo.MoveTypes.CalibrateZZeroBlockRelease };
            }
            else
            {
                MoveTypes = null;
            }
            // FirstOrDefault returns null for an unknown number and the next lines dereference
            // ActiveStep, so stepNumber must name an existing step.
            ActiveStep = Project.ActiveProject.SequenceData.Steps.FirstOrDefault(s => s.StepNumber == stepNumber);

            // Example: step 12 holding BlendedMoveFirstMove after a step 11 that also holds it is
            // part two; if step 11 holds Normal instead, step 12 is part one.
            var lastStep = Project.ActiveProject.SequenceData.Steps.FirstOrDefault(s => s.StepNumber == ActiveStep.StepNumber - 1);
            if (lastStep != null && lastStep.Move.MoveType == WelvaRel.ProjectInfo.StepInfo.MoveTypes.BlendedMoveFirstMove && ActiveStep.Move.MoveType == WelvaRel.ProjectInfo.StepInfo.MoveTypes.BlendedMoveFirstMove)
            {
                IsBlendedMovePartTwo = true;
                IsBlendedMovePartOne = false;
            }
            else if (ActiveStep.Move.MoveType == WelvaRel.ProjectInfo.StepInfo.MoveTypes.BlendedMoveFirstMove)
            {
                IsBlendedMovePartTwo = false;
                IsBlendedMovePartOne = true;
            }
            else
            {
                IsBlendedMovePartTwo = false;
                IsBlendedMovePartOne = false;
            }

            // Backing fields are set directly so loading does not run SetMoveTypeSpecificInfo,
            // which would write into the steps or open the warning prompt; change notices are
            // raised by hand instead. Both fields match, so the first real change compares against
            // the loaded type.
            _MoveType = ActiveStep.Move.MoveType;
            _PreviousMoveType = ActiveStep.Move.MoveType;
            FirePropertyChanged("MoveType");
            FirePropertyChanged("PreviousMoveType");
            // Zero caller numbers make a popup close that arrives now write nothing until a picker
            // is opened again.
            FlagCallerButton = 0;
            StepCallerButton = 0;
        }
        public override bool Deinitialize()
        {
            // Leaving the page drops the caller numbers in the same way.
            FlagCallerButton = 0;
            StepCallerButton = 0;
            return base.Deinitialize();
        }
        #region EventHandlers
        private void ClearStepMethod_StepCleared(object sender, EventArgs e)
        {
            // Reads the type back from the step and assigns it through the setter, so the blend
            // rules run again on the cleared data, with PreviousMoveType holding the type shown
            // before.
            MoveType = ActiveStep.Move.MoveType;
        }
        private void PasteStepMethod_StepPasted(object sender, EventArgs e)
        {
            // Re-applies the rules in the same way for the pasted data.
            MoveType = ActiveStep.Move.MoveType;
        }
        /// <summary>
        /// Acts only when e is false. For the flag picker the handler stays attached until a flag
        /// has been chosen, so a close with nothing selected keeps it listening; for the step
        /// picker it detaches on any close and writes only if a step was selected.
        /// </summary>
        protected void ApplicationViewModel_PopupDisplayPropertyChanged(object sender, bool e)
        {
            if (ApplicationViewModel.CurrentPopup == FlagReferenceViewModel)
            {
                if (FlagReferenceViewModel.ActiveFlag != null && e == false)
                {
                    ApplicationViewModel.PopupDisplayPropertyChanged -= ApplicationViewModel_PopupDisplayPropertyChanged;
                    // Both the number and the description of the chosen flag are copied into the
                    // target field.
                    switch (FlagCallerButton)
                    {
                        case 1:
                            ActiveStep.PreMove.WaitFlag.Number = FlagReferenceViewModel.ActiveFlag.Number;
                            ActiveStep.PreMove.WaitFlag.Description = FlagReferenceViewModel.ActiveFlag.Description;
                            break;
                        case 2:
                            ActiveStep.PreMove.SetFlag.Number = FlagReferenceViewModel.ActiveFlag.Number;
                            ActiveStep.PreMove.SetFlag.Description = FlagReferenceViewModel.ActiveFlag.Description;
                            break;
                        case 3:
                            ActiveStep.PostMove.SetFlag.Number = FlagReferenceViewModel.ActiveFlag.Number;
                            ActiveStep.PostMove.SetFlag.Description = FlagReferenceViewModel.ActiveFlag.Description;
                            break;
                        case 4:
                            ActiveStep.PostMove.WaitFlag.Number = FlagReferenceViewModel.ActiveFlag.Number;
                            ActiveStep.PostMove.WaitFlag.Description = FlagReferenceViewModel.ActiveFlag.Description;
                            break;
                        case 5:
                            ActiveStep.Branching.JumpBranchFlag.Number = FlagReferenceViewModel.ActiveFlag.Number;
                            ActiveStep.Branching.JumpBranchFlag.Description = FlagReferenceViewModel.ActiveFlag.Description;
                            break;
                    }
                }
            }
            else if (ApplicationViewModel.CurrentPopup == StepReferenceViewModel)
            {
                if (e == false)
                {
                    ApplicationViewModel.PopupDisplayPropertyChanged -= ApplicationViewModel_PopupDisplayPropertyChanged;
                    if (StepReferenceViewModel.IsStepSelected)
                    {
                        switch (StepCallerButton)
                        {
                            case 1:
                                ActiveStep.Branching.NextTrueStepNumber = StepReferenceViewModel.SelectedStepNumber;
                                break;
                            case 2:
                                ActiveStep.Branching.NextFalseStepNumber = StepReferenceViewModel.SelectedStepNumber;
                                break;
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Applies the chosen MoveType to the step. BlendedMoveFirstMove also takes over step N+1,
        /// so it first checks that nothing would be overwritten: the next step's pre-move flags and
        /// this step's post-move delay, flags and branch targets must all be disabled, Off and
        /// zero. If they are, it confirms at once; otherwise it shows the warning prompt and waits
        /// for the answer. Without a step N+1 nothing further is done and the step's stored type is
        /// left unchanged.
        /// </summary>
        private void SetMoveTypeSpecificInfo()
        {
            ProjectInfo.IStepData nextStep;
            switch (MoveType)
            {
                case WelvaRel.ProjectInfo.StepInfo.MoveTypes.BlendedMoveFirstMove:
                    IsBlendedMovePartOne = true;

                    nextStep = Project.ActiveProject.SequenceData.Steps.FirstOrDefault(s => s.StepNumber == (ActiveStep.StepNumber + 1));

                    if (nextStep != null)
                    {
                        if (nextStep.PreMove.SetFlag.EnableFlag == false &&
                            nextStep.PreMove.SetFlag.State == WelvaRel.ProjectInfo.StepInfo.FlagStates.Off &&
                            nextStep.PreMove.SetFlag.Number == 0 &&
                            nextStep.PreMove.WaitFlag.EnableFlag == false &&
                            nextStep.PreMove.WaitFlag.State == WelvaRel.ProjectInfo.StepInfo.FlagStates.Off &&
                            nextStep.PreMove.WaitFlag.Number == 0 &&
                            ActiveStep.PostMove.EnableTimeDelay == false &&
                            ActiveStep.PostMove.TimeDelay == 0 &&
                            ActiveStep.PostMove.SetFlag.EnableFlag == false &&
                            ActiveStep.PostMove.SetFlag.State == WelvaRel.ProjectInfo.StepInfo.FlagStates.Off &&
                            ActiveStep.PostMove.SetFlag.Number == 0 &&
                            ActiveStep.PostMove.WaitFlag.EnableFlag == false &&
                            ActiveStep.PostMove.WaitFlag.State == WelvaRel.ProjectInfo.StepInfo.FlagStates.Off &&
                            ActiveStep.PostMove.WaitFlag.Number == 0 &&
                            ActiveStep.Branching.JumpBranchFlag.EnableFlag == false &&
                            ActiveStep.Branching.JumpBranchFlag.State == WelvaRel.ProjectInfo.StepInfo.FlagStates.Off &&
                            ActiveStep.Branching.JumpBranchFlag.Number == 0 &&
                            ActiveStep.Branching.NextFalseStepNumber == 0 &&
                            ActiveStep.Branching.NextTrueStepNumber == 0)
                        {

                            // Nothing would be lost, so the confirm handler is called directly, as
                            // if the prompt had been accepted.
                            DataWarningPromptViewModel_OptionSelected(this, true);
                        }
                        else
                        {
                            // Detach-then-attach keeps a single subscription; the handler also
                            // detaches itself when the answer arrives.
                            DataWarningPromptViewModel.OptionSelected -= DataWarningPromptViewModel_OptionSelected;
                            DataWarningPromptViewModel.OptionSelected += DataWarningPromptViewModel_OptionSelected;
                            ApplicationViewModel.ChangePopup(DataWarningPromptViewModel);
                        }
                    }
                    break;
                default:
                    // Every other type is written into the step at once.
                    ActiveStep.Move.MoveType = MoveType;
                    IsBlendedMovePartOne = false;
                    // Leaving a blend first move sets step N+1's move type to None. Its flags are
                    // left as they are. A blend's part two leaves the step after it alone.
                    if (PreviousMoveType == WelvaRel.ProjectInfo.StepInfo.MoveTypes.BlendedMoveFirstMove && !IsBlendedMovePartTwo)
                    {
                        nextStep = Project.ActiveProject.SequenceData.Steps.FirstOrDefault(s => s.StepNumber == (ActiveStep.StepNumber + 1));
                        if (nextStep != null)
                        {
                            nextStep.Move.MoveType = WelvaRel.ProjectInfo.StepInfo.MoveTypes.NoMove;
                        }
                    }
                    // Cleared only after the check above, which needs the part-two flag as
                    // Initialize set it.
                    IsBlendedMovePartTwo = false;
                    break;
            }
        }
        /// <summary>
        /// Answer to the warning prompt, also called directly when nothing would be overwritten. It
        /// detaches itself first, so each prompt is answered once. Both callers reach it only after
        /// finding step N+1, which the accept path writes without a null check.
        /// </summary>
        private void DataWarningPromptViewModel_OptionSelected(object sender, bool e)
        {
            DataWarningPromptViewModel.OptionSelected -= DataWarningPromptViewModel_OptionSelected;
            if (e)
            {
                ActiveStep.Move.MoveType = MoveType;

                var nextStep = Project.ActiveProject.SequenceData.Steps.FirstOrDefault(s => s.StepNumber == (ActiveStep.StepNumber + 1));
                // Step N+1 is marked BlendedMoveFirstMove too; Initialize later reads that pair as
                // part one followed by part two.
                nextStep.Move.MoveType = WelvaRel.ProjectInfo.StepInfo.MoveTypes.BlendedMoveFirstMove;
                // Resets exactly the fields the check in SetMoveTypeSpecificInfo requires to be at
                // defaults, so a later check on the same pair passes without a prompt.
                nextStep.PreMove.SetFlag.EnableFlag = false;
                nextStep.PreMove.SetFlag.State = ProjectInfo.StepInfo.FlagStates.Off;
                nextStep.PreMove.SetFlag.Number = 0;
                nextStep.PreMove.WaitFlag.EnableFlag = false;
                nextStep.PreMove.WaitFlag.State = ProjectInfo.StepInfo.FlagStates.Off;
                nextStep.PreMove.WaitFlag.Number = 0;
                ActiveStep.PostMove.EnableTimeDelay = false;
                ActiveStep.PostMove.TimeDelay = 0;
                ActiveStep.PostMove.SetFlag.EnableFlag = false;
                ActiveStep.PostMove.SetFlag.State = ProjectInfo.StepInfo.FlagStates.Off;
                ActiveStep.PostMove.SetFlag.Number = 0;
                ActiveStep.PostMove.WaitFlag.EnableFlag = false;
                ActiveStep.PostMove.WaitFlag.State = ProjectInfo.StepInfo.FlagStates.Off;
                ActiveStep.PostMove.WaitFlag.Number = 0;
                ActiveStep.Branching.JumpBranchFlag.EnableFlag = false;
                ActiveStep.Branching.JumpBranchFlag.State = ProjectInfo.StepInfo.FlagStates.Off;
                ActiveStep.Branching.JumpBranchFlag.Number = 0;
                ActiveStep.Branching.NextFalseStepNumber = 0;
                ActiveStep.Branching.NextTrueStepNumber = 0;
            }
            else
            {
                // The step still holds the type it had, so reverting writes the backing field as
                // Initialize does and leaves step N+1 alone.
                _MoveType = PreviousMoveType;
                FirePropertyChanged("MoveType");
                IsBlendedMovePartOne = false;
            }
        }
    }
}
