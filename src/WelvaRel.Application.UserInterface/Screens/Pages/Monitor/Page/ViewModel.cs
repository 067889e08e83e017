/*
 * View model for the monitor page, switching among three imported sub-pages: alarms, status and
 * I/O, and sequence monitor. Each sub-page has a command that calls ChangeSubPage and is disabled
 * while a sub-page of that type is already active. Initialize falls back to alarms on the first
 * visit. The next and previous overrides move through the fixed order alarms, status and I/O,
 * sequence monitor by executing those commands.
 */
using GaltaLix;
using System.ComponentModel.Composition;
using System.Windows.Input;
using WelvaRel.UserInterface;
using WelvaRel.Application.UserInterface.Screens.Pages.Monitor.Alarms;
using WelvaRel.Application.UserInterface.Screens.Pages.Monitor.SequenceMonitor;
using WelvaRel.Application.UserInterface.Screens.Pages.Monitor.StatusAndIO;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Monitor.Page
{
    [Export]
    public class ViewModel : PageViewModel
    {
        #region Imports

        [Import]
        protected Alarms.ViewModel AlarmsViewModel;

        [Import]
        protected StatusAndIO.ViewModel StatusAndIOViewModel;

        [Import]
        protected SequenceMonitor.ViewModel SequenceMonitorViewModel;
        #endregion

        #region commands

        #region Alarms

        public ICommand AlarmsSubPageCommand { get; protected set; }
        #endregion

        #region StatusAndIO

        public ICommand StatusAndIOSubPageCommand { get; protected set; }
        #endregion

        #region SequenceMonitor

        public ICommand SequenceMonitorSubPageCommand { get; protected set; }
        #endregion

        #endregion

        public ViewModel()
        {
            // The CanExecute checks test the type, not the instance, so any active alarms view
            // model disables this command.
            AlarmsSubPageCommand = new RelayCommand
                (
                    p => ChangeSubPage(AlarmsViewModel),
                    c => !(ActiveSubPage is Alarms.ViewModel)
                );

            StatusAndIOSubPageCommand = new RelayCommand
                (
                    p => ChangeSubPage(StatusAndIOViewModel),
                    c => !(ActiveSubPage is StatusAndIO.ViewModel)
                );

            SequenceMonitorSubPageCommand = new RelayCommand
                (
                    p => ChangeSubPage(SequenceMonitorViewModel),
                    c => !(ActiveSubPage is SequenceMonitor.ViewModel)
                );
        }

        #region methods
        #region changing subpages

        /// <summary>
        /// There are three cases. On a first visit with no request, alarms opens. When a sub-page
        /// is already active and nothing is requested, it is re-entered. An explicit request goes
        /// to the base implementation. The method always returns true.
        /// </summary>
        public override bool Initialize(ISubPageViewModel nextSubPage)
        {
            if (ActiveSubPage == null && nextSubPage == null)
            {
                ChangeSubPage(AlarmsViewModel);
            }
            else if (nextSubPage == null)
            {
                ChangeSubPage(ActiveSubPage);
            }
            else
            {
                base.Initialize(nextSubPage);
            }

            return true;
        }

        public override void ChangeToNextSubPage()
        {
            // From sequence monitor, or with no active sub-page, neither branch matches and
            // nothing happens; the previous method mirrors this at alarms.
            if (ActiveSubPage is Alarms.ViewModel)
                StatusAndIOSubPageCommand.Execute(null);
            else if (ActiveSubPage is StatusAndIO.ViewModel)
                SequenceMonitorSubPageCommand.Execute(null);
        }

        public override void ChangeToPreviousSubPage()
        {
            if (ActiveSubPage is StatusAndIO.ViewModel)
                AlarmsSubPageCommand.Execute(null);
            else if (ActiveSubPage is SequenceMonitor.ViewModel)
                StatusAndIOSubPageCommand.Execute(null);
        }
        #endregion
        #endregion
    }
}
