/*
 * Runs a configuration page that switches among six imported sub-page view models: Ethernet
 * settings, units, options, external encoder, reboot and update. Each sub-page has a command. The
 * command's execute passes its view model to the inherited ChangeSubPage. Its can-execute tests
 * the type of the inherited ActiveSubPage. Initialize chooses the sub-page shown on entry, and
 * next and previous navigation run those same commands in one fixed order. The imports are filled
 * by the composition container after construction, so the command lambdas read the fields only
 * when they run.
 */
using System.Windows;
using System.Windows.Input;
using System.ComponentModel.Composition;
using WelvaRel.Application.UserInterface.Screens.Pages.Configure.Reboot;
using WelvaRel.Application.UserInterface.Screens.Pages.Configure.Options;
using WelvaRel.Application.UserInterface.Screens.Pages.Configure.Units;
using WelvaRel.Application.UserInterface.Screens.Pages.Configure.ExternalEncoder;
using WelvaRel.Application.UserInterface.Screens.Pages.Configure.Update;
using WelvaRel.UserInterface;
using GaltaLix;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Configure.Page
{
    /// <summary>
    /// Exported so the composition container can create this page and fill its Import fields after
    /// the constructor has run.
    /// </summary>
    [Export]
    public class ViewModel : PageViewModel
    {
        /// <summary>
        /// This is the only import typed as an interface, so the Ethernet command's can-execute
        /// tests the interface rather than a concrete class.
        /// </summary>
        [Import]
        protected IEthernetSettingsViewModel EthernetSettingsViewModel;

        /// <summary>
        /// The other five sub-pages are imported by concrete type, and each can-execute check below
        /// tests that same type.
        /// </summary>
        [Import]
        protected Units.ViewModel UnitsViewModel;

        [Import]
        protected Options.ViewModel OptionsViewModel;

        [Import]
        protected ExternalEncoder.ViewModel ExternalEncoderViewModel;

        [Import]
        protected Reboot.ViewModel RebootViewModel;

        [Import]
        protected Update.ViewModel UpdateViewModel;

        /// <summary>
        /// Each command is assigned once in the constructor; the protected setter lets a derived
        /// page replace it.
        /// </summary>
        public ICommand EthernetSettingsSubPageCommand { get; protected set; }

        public ICommand UnitsSubPageCommand { get; protected set; }

        public ICommand OptionsSubPageCommand { get; protected set; }

        public ICommand ExternalEncoderSubPageCommand { get; protected set; }

        public ICommand RebootSubPageCommand { get; protected set; }

        public ICommand UpdateSubPageCommand { get; protected set; }

        public ViewModel()
            : base()
        {
            // Each sub-page command is disabled while its own sub-page is active, so the button
            // for the current page cannot be pressed again.
            this.EthernetSettingsSubPageCommand = new RelayCommand((p) =>
            {
                // The field is read when the command runs, not when the lambda is built, so the
                // view model imported after construction is the one shown.
                this.ChangeSubPage(this.EthernetSettingsViewModel);
            },
                                                        (c) =>
                                                        {
                                                            // The parameter c is ignored and only the type of
                                                            // ActiveSubPage counts; with no active sub-page,
                                                            // `is` yields false, so every command is enabled.
                                                            if (this.ActiveSubPage is IEthernetSettingsViewModel)
                                                            {
                                                                return false;
                                                            }
                                                            else
                                                            {
                                                                return true;
                                                            }
                                                        });

            this.UnitsSubPageCommand = new RelayCommand((p) =>
            {
                this.ChangeSubPage(this.UnitsViewModel);
            },
                                                        (c) =>
                                                        {
                                                            // Because the test is by type, any Units.ViewModel
                                                            // instance counts as current, not only the imported
                                                            // one.
                                                            if (this.ActiveSubPage is Units.ViewModel)
                                                            {
                                                                return false;
                                                            }
                                                            else
                                                            {
                                                                return true;
                                                            }
                                                        });

            this.OptionsSubPageCommand = new RelayCommand((p) =>
            {
                this.ChangeSubPage(this.OptionsViewModel);
            },
                                                        (c) =>
                                                        {
                                                            if (this.ActiveSubPage is Options.ViewModel)
                                                            {
                                                                return false;
                                                            }
                                                            else
                                                            {
                                                                return true;
                                                            }
                                                        });
            
            // The six commands differ only in the view model they open and the type they test. A
            // new sub-page needs its own import, command and can-execute test. It also needs a
            // place in both the next and previous chains.
            this.ExternalEncoderSubPageCommand = new RelayCommand((p) =>
            {
                this.ChangeSubPage(this.ExternalEncoderViewModel);
            },
                                                        (c) =>
                                                        {
                                                            if (this.ActiveSubPage is ExternalEncoder.ViewModel)
                                                            {
                                                                return false;
                                                            }
                                                            else
                                                            {
                                                                return true;
                                                            }
                                                        });

            this.RebootSubPageCommand = new RelayCommand((p) =>
            {
                this.ChangeSubPage(this.RebootViewModel);
            }, (c) =>
                {
                    if (this.ActiveSubPage is Reboot.ViewModel)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                });

            // Update is the last sub-page in both navigation chains below.
            this.UpdateSubPageCommand= new RelayCommand((p) =>
            {
                this.ChangeSubPage(this.UpdateViewModel);
            },(c)=>{
                if(this.ActiveSubPage is Update.ViewModel)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            });

        }



        /// <summary>
        /// Always returns true, whichever branch is taken.
        /// </summary>
        public override bool Initialize(ISubPageViewModel nextSubPage)
        {
            // First entry with no requested sub-page opens Ethernet settings.
            if (this.ActiveSubPage == null && nextSubPage == null)
            {
                this.ChangeSubPage(this.EthernetSettingsViewModel);
            }
            else if (nextSubPage == null)
            {
                // Re-entering the page without a request passes the current sub-page back into
                // ChangeSubPage, e.g. leaving from Options and returning reopens Options rather
                // than Ethernet settings.
                this.ChangeSubPage(this.ActiveSubPage);
            }
            else
            {
                // A requested sub-page is handed to the base class, and its bool result is
                // discarded here.
                base.Initialize(nextSubPage);
            }

                return true;
        }

        /// <summary>
        /// Forward order is Ethernet, Units, Options, External encoder, Reboot, Update; on Update,
        /// or any other sub-page, nothing happens.
        /// </summary>
        public override void ChangeToNextSubPage()
        {
            // An active Ethernet settings page, tested here by its concrete class
            // EthernetSettings.ViewModel, steps forward to Units.
            if (this.ActiveSubPage is EthernetSettings.ViewModel)
            {
                // Going through the commands rather than calling ChangeSubPage directly keeps
                // next/previous on the same path as the buttons.
                this.UnitsSubPageCommand.Execute(null);
            }
            else if (this.ActiveSubPage is Units.ViewModel)
            {
                this.OptionsSubPageCommand.Execute(null);
            }
            else if (this.ActiveSubPage is Options.ViewModel)
            {
                // Options steps to External encoder, so pressing Next three times from Ethernet
                // settings lands here, then Reboot on the fourth.
                this.ExternalEncoderSubPageCommand.Execute(null);
            }
            else if (this.ActiveSubPage is ExternalEncoder.ViewModel)
            {
                this.RebootSubPageCommand.Execute(null);
            }
            else if (this.ActiveSubPage is Reboot.ViewModel)
            {
                // Reboot steps to Update, the end of the forward chain.
                this.UpdateSubPageCommand.Execute(null);
            }
        }

        /// <summary>
        /// Backward order mirrors ChangeToNextSubPage; on Ethernet settings, the first page,
        /// nothing happens.
        /// </summary>
        public override void ChangeToPreviousSubPage()
        {
            if (this.ActiveSubPage is Units.ViewModel)
            {
                // Each branch runs the command of the page one before the active one, e.g. with
                // Reboot active, Previous runs ExternalEncoderSubPageCommand.
                this.EthernetSettingsSubPageCommand.Execute(null);
            }
            else if (this.ActiveSubPage is Options.ViewModel)
            {
                this.UnitsSubPageCommand.Execute(null);
            }
            else if (this.ActiveSubPage is ExternalEncoder.ViewModel)
            {
                this.OptionsSubPageCommand.Execute(null);
            }
            else if (this.ActiveSubPage is Reboot.ViewModel)
            {
                this.ExternalEncoderSubPageCommand.Execute(null);
            }
            else if (this.ActiveSubPage is Update.ViewModel)
            {
                // Update steps back to Reboot, so Next then Previous from Reboot returns to
                // Reboot.
                this.RebootSubPageCommand.Execute(null);
            }
        }
    }
}
