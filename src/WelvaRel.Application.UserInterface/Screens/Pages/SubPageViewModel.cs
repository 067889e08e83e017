/*
 * Abstract base for sub-pages that records whether each one is initialized and offers a command to
 * open an imported help popup. The IsInitialized flag is switched in Initialize and Deinitialize,
 * and PageViewModel.ChangeSubPage reads it to decide whether to deinitialize. ApplicationViewModel
 * and the help view model come from MEF imports.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;

using GaltaLix;

using WelvaRel.Application.UserInterface.Screens.Popups.HelpScreen;
using WelvaRel.UserInterface;

namespace WelvaRel.Application.UserInterface.Screens.Pages
{
    public abstract class SubPageViewModel : ScreenViewModel, ISubPageViewModel
    {
        private IApplicationViewModel _ApplicationViewModel;
        [Import]
        public IApplicationViewModel ApplicationViewModel
        {
            get
            {
                return _ApplicationViewModel;
            }
            protected set
            {
                SetProperty(ref _ApplicationViewModel, value);
            }
        }

        [Import]
        private WelvaRel.Application.UserInterface.Screens.Popups.HelpScreen.ViewModel HelpScreenViewModel;

        /// <summary>
        /// Backing flag for IsInitialized; it is set only by Initialize and Deinitialize in this
        /// class.
        /// </summary>
        private bool _IsInitialized;
        public bool IsInitialized
        {
            get
            {
                return _IsInitialized;
            }
            set
            {
                SetProperty(ref _IsInitialized, value);
            }
        }

        public ICommand OpenHelpScreenCommand { get; private set; }

        /// <summary>
        /// The command is created here, before MEF fills the imports, which is fine because
        /// OpenHelpScreen reads them only when the command executes.
        /// </summary>
        protected SubPageViewModel()
            :base()
        {
            OpenHelpScreenCommand = new RelayCommand(OpenHelpScreen);
        }

        public override bool Initialize()
        {
            // The flag is set before base.Initialize, so it already reads true while the base
            // initialization runs.
            IsInitialized = true;
            return base.Initialize();
        }

        public override bool Deinitialize()
        {
            IsInitialized = false;
            return base.Deinitialize();
        }

        /// <summary>
        /// The command parameter becomes the help content path only if it is a string; any other
        /// value sets ContentDisplayPath to null through the as cast. Both imports must be composed
        /// before the command runs.
        /// </summary>
        void OpenHelpScreen(object helpContent)
        {
            HelpScreenViewModel.ContentDisplayPath = helpContent as String;
            ApplicationViewModel.ChangePopup(HelpScreenViewModel);
        }
    }
}
