/*
 * Runs the test run page, which holds two sub pages, motor test and sequence test, and switches
 * between them. Both sub page view models are MEF imports, and one command per sub page hands its
 * view model to ChangeSubPage. Initialize picks the sub page shown when the page opens. Next and
 * previous navigation only moves between these two sub pages, in the order motor test then
 * sequence test, and always goes through the commands.
 */
namespace WelvaRel.Application.UserInterface.Screens.Pages.TestRun.Page
{
    using GaltaLix;
    using GaltaLix.Logging;
    using WelvaRel.Application.UserInterface.Screens.Pages.TestRun.MotorTest;
    using WelvaRel.Application.UserInterface.Screens.Pages.TestRun.SequenceTest;
    using WelvaRel.UserInterface;
    using System.ComponentModel.Composition;
    using System.Windows.Input;

    [Export]
    public class ViewModel : PageViewModel
    {
        #region Imports

        /// <summary>
        /// MEF sets these imports after the constructor has run, so the command lambdas read them
        /// only when a command executes.
        /// </summary>
        [Import]
        protected MotorTest.ViewModel MotorTestViewModel;

        [Import]
        protected SequenceTest.ViewModel SequenceTestViewModel;

        #endregion Imports

        #region Public Properties

        public ICommand MotorTestSubPageCommand { get; protected set; }
        public ICommand SequenceTestSubPageCommand { get; protected set; }

        #endregion Public Properties

        #region Constructors

        public ViewModel()
            : base()
        {
            MotorTestSubPageCommand = new RelayCommand(
                p =>
                {
                    ChangeSubPage(MotorTestViewModel);
                },
                c =>
                {
                    // Turns off the button for the sub page already on screen; while no sub page
                    // is active, both buttons are available.
                    return !(ActiveSubPage is MotorTest.ViewModel);
                });

            SequenceTestSubPageCommand = new RelayCommand(
                p =>
                {
                    ChangeSubPage(SequenceTestViewModel);
                },
                c =>
                {
                    return !(ActiveSubPage is SequenceTest.ViewModel);
                });
        }

        #endregion Constructors

        #region Public Functions

        /// <summary>
        /// Opening with no requested sub page and none active starts on motor test. With none
        /// requested but one active, the last sub page is restored instead of going back to motor
        /// test. Only an explicit request goes to the base class. The result is always true,
        /// whatever the base call returns.
        /// </summary>
        public override bool Initialize(ISubPageViewModel nextSubPage)
        {
            if ((ActiveSubPage == null) && (nextSubPage == null))
            {
                ChangeSubPage(MotorTestViewModel);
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
            // Only motor test has a next sub page; on sequence test, or with nothing active, this
            // does nothing.
            if (ActiveSubPage is MotorTest.ViewModel)
            {
                SequenceTestSubPageCommand.Execute(null);
            }
        }

        public override void ChangeToPreviousSubPage()
        {
            // Mirrors ChangeToNextSubPage: only sequence test can step back, and it steps back to
            // motor test.
            if (ActiveSubPage is SequenceTest.ViewModel)
            {
                MotorTestSubPageCommand.Execute(null);
            }
        }

        #endregion Public Functions
    }
}
