/*
 * Exported start-up screen built on ParentScreenViewModel. It shows the entry assembly's version
 * and opens the file popup for choosing a recent project. Once a project is created or opened, it
 * runs the base handler and then switches the application to the imported page navigation screen.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;

using GaltaLix;

using WelvaRel.Application.UserInterface.Screens.ParentScreens.PageNavigation;
using WelvaRel.AsyncMethods.AsyncMethods;
using WelvaRel.UserInterface;

namespace WelvaRel.Application.UserInterface.Screens.ParentScreens.StartUp
{
    [Export]
    public class ViewModel : ParentScreenViewModel
    {
        [Import]
        WelvaRel.Application.UserInterface.Screens.ParentScreens.PageNavigation.ViewModel PageNavigationViewModel;

        public string Version
        {
            get
            {
                return System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString(3);
            }
        }

        public ICommand OpenProjectCommand { get; private set; }

        public ViewModel()
            :base()
        {
            OpenProjectCommand = new RelayCommand(p => { OpenRecentProject(); });
        }

        /// <summary>
        /// Runs the base handler, which closes the file popup, and then moves the application to
        /// the page-navigation screen.
        /// </summary>
        protected override void NewProjectMethod_NewProjectCreated(object sender, EventArgs e)
        {
            base.NewProjectMethod_NewProjectCreated(sender, e);
            ApplicationViewModel.ChangeScreen(PageNavigationViewModel);
            NewProjectMethod.NewProjectCreated -= NewProjectMethod_NewProjectCreated;
        }

        void OpenRecentProject()
        {
            FilePopUpOpen = true;
        }

        /// <summary>
        /// The base handler closes the popup, refreshes the recent list and may show the
        /// version-upgrade popup before the screen switches to page navigation.
        /// </summary>
        protected override void OpenProjectMethod_ProjectOpened(object sender, int e)
        {
            base.OpenProjectMethod_ProjectOpened(sender, e);
            OpenProjectMethod.ProjectOpened -= OpenProjectMethod_ProjectOpened;
            ApplicationViewModel.ChangeScreen(PageNavigationViewModel);
        }
    }
}
