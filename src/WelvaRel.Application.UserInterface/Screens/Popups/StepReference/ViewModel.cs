/*
 * Popup view model for picking a step from the imported project. Initialize resets the choice to
 * -1 with nothing selected. On a double-click the view sets SelectedStepNumber from ActiveStep,
 * and the replacement close command marks a selection whenever that number is zero or more.
 * EndSequenceCommand sets 0 directly.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using GaltaLix;
using WelvaRel.ProjectInfo;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Popups.StepReference
{

    [Export]
    public class ViewModel : PopupViewModel, IStepReferenceViewModel
    {
        #region Private Variables
        private Boolean _IsStepSelected;
        private IProject _Project;
        private IStepData _ActiveStep;
        private Int32 _SelectedStepNumber;
        #endregion Private Variables

        #region Public Properties
        public Boolean IsStepSelected
        {
            get { return _IsStepSelected; }
            private set { SetProperty(ref _IsStepSelected, value); }
        }

        [Import]
        public IProject Project
        {
            get { return _Project; }
            private set { SetProperty(ref _Project, value); }
        }

        public IStepData ActiveStep
        {
            get { return _ActiveStep; }
            set { SetProperty(ref _ActiveStep, value); }
        }

        public Int32 SelectedStepNumber
        {
            get { return _SelectedStepNumber; }
            private set { SetProperty(ref _SelectedStepNumber, value); }
        }

        public ICommand EndSequenceCommand { get; private set; }
        #endregion Public Properties
        
        #region Constructors
        public ViewModel()
        {
            EndSequenceCommand = new RelayCommand(p =>
            {
                // Sets 0 and marks a selection directly, without going through the close command's
                // check.
                SelectedStepNumber = 0;
                IsStepSelected = true;
                CloseCurrentPopup();
            });

            // Replaces the base command. A plain close after Initialize leaves the number at -1
            // and so reports no selection, while a number set by SetSelectedStepNumber, for
            // example 5, reports one.
            ClosePopupCommand = new RelayCommand(p =>
           {
               if (SelectedStepNumber >= 0)
               {
                   IsStepSelected = true;
               }
               else
               {
                   IsStepSelected = false;
               }

               CloseCurrentPopup();
           });
        }
        #endregion Constructors

        #region Public Functions
        public override Boolean Initialize()
        {
            IsStepSelected = false;
            // -1 means no choice yet. It is reset each time Initialize runs so that a number
            // picked earlier does not count.
            SelectedStepNumber = -1;
            
            return base.Initialize();
        }

        /// <summary>
        /// With no active step this sets 0, which the close command then counts as a selection.
        /// </summary>
        public void SetSelectedStepNumber()
        {
            if (ActiveStep != null)
            {
                SelectedStepNumber = ActiveStep.StepNumber;
            }
            else
            {
                SelectedStepNumber = 0;
            }
        }
		#endregion Public Functions
	}
}
