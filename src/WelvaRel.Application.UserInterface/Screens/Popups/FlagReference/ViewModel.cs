/*
 * Holds the state of the flag list popup: which slot of the active step opened it (CallerButton),
 * the flag that slot held on entry (PrevFlag) and the flag now chosen (ActiveFlag). Setting
 * CallerButton copies the matching flag out of the imported step view model's active step, so it
 * has to be set after composition and while a step is active. Initialize clears the selection
 * before the popup loads; the screen's code-behind then either reverts to PrevFlag or closes.
 */
using System.ComponentModel.Composition;
using GaltaLix;
using WelvaRel.Application.UserInterface;
using WelvaRel.ProjectInfo.StepInfo;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;
using WelvaRel.ProjectInfo;

namespace WelvaRel.Application.UserInterface.Screens.Popups.FlagReference
{
    [Export]
    public class ViewModel : PopupViewModel, IFlagReferenceViewModel
    {
        private IProject _Project;
        /// <summary>
        /// The projct's viewmodel
        /// </summary>
        [Import]
        public IProject Project
        {
            get { return _Project; }
            private set { SetProperty(ref _Project, value, "Project"); }
        }
        /// <summary>
        /// The stpe viewmodel's viewmodel
        /// </summary>
        [Import]
        protected IStepViewModel StepViewModel;

        private IProjectFlag _PrevFlag;
        /// <summary>
        /// Property for prev active flag
        /// </summary>
        public IProjectFlag PrevFlag
        {
          get { return _PrevFlag; }
          set { SetProperty(ref _PrevFlag, value, "PrevFlag"); }
        }

        private IProjectFlag _ActiveFlag;
        /// <summary>
        /// property for active flag
        /// </summary>
        public IProjectFlag ActiveFlag
        {
          get { return _ActiveFlag;  }
          set { SetProperty(ref _ActiveFlag, value, "ActiveFlag"); }
        }

        /// <summary>
        /// Slot codes: 1 pre-move wait, 2 pre-move set, 3 post-move set, 4 post-move wait, 5 branch
        /// jump.
        /// </summary>
        private int _CallerButton;
        /// <summary>
        /// buttonID whose flag should be updated
        /// </summary>
        public int CallerButton 
        {
          get { return _CallerButton; }
          set
          {

              SetProperty(ref _CallerButton, value, "CallerButton"); 
              // The switch reads the backing field after SetProperty and runs even when the value
              // is unchanged, so reassigning the same code re-reads the step's current flag.
              switch (_CallerButton)
              {
                  case 1 :
                  {
                      PrevFlag = this.StepViewModel.ActiveStep.PreMove.WaitFlag;
                      break;
                  }
                  case 2:
                  {
                      PrevFlag = this.StepViewModel.ActiveStep.PreMove.SetFlag;
                      break;
                  }
                  case 3:
                  {
                      PrevFlag = this.StepViewModel.ActiveStep.PostMove.SetFlag;
                      break;

                  }
                  case 4:
                  {
                      PrevFlag = this.StepViewModel.ActiveStep.PostMove.WaitFlag;
                      break;
                   }
                  case 5:
                  {
                      PrevFlag = this.StepViewModel.ActiveStep.Branching.JumpBranchFlag;
                      break;
                   }
                  // Any code outside 1–5, including the field's default 0, leaves PrevFlag null.
                  default :
                  {
                      PrevFlag = null;
                      break;
                  }
              }

          }
        }

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary> 
        public ViewModel()
            : base()
        {
        }
        #endregion

        /// <summary>
        /// Initializes the view model before loading
        /// </summary>
        /// <returns></returns>
        public override bool Initialize()
        {
            // While ActiveFlag is null the screen's double-click handler ignores clicks until a
            // flag is selected.
            ActiveFlag = null;
            return base.Initialize();
        }

    }
}
