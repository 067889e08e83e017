/*
 * Popup whose DisableTestModeCommand writes false to the WriteValue of the indexer's test-mode
 * tag. It logs a trace on success or a warning when the tag is absent, and then closes. The engine
 * is a composition import, so the command needs it filled before it runs.
 */
using System.ComponentModel.Composition;
using System.Linq;
using GaltaLix;
using GaltaLix.Logging;
using WelvaRel.IndexerCommunication;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Popups.DisableTestModeWarning
{
    [Export]
    public class ViewModel : PopupViewModel
    {
        #region IndexerEngine Property

        private IEngineProperties _IndexerEngine;
        [Import]
        public IEngineProperties IndexerEngine
        {
            get { return _IndexerEngine; }
            private set { SetProperty(ref _IndexerEngine, value); }
        }

        #endregion        
        #region Commands
        public System.Windows.Input.ICommand DisableTestModeCommand { get; private set; }
        
        #endregion

        #region Construction
        public ViewModel()
        {
            DisableTestModeCommand = new RelayCommand((p) =>
                {
                    // FirstOrDefault returns null when no tag carries the TestModeEnabled id,
                    // which leads to the logged failure. With duplicate ids, only the first match
                    // is written.
                    ITag itag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.TestModeEnabled);
                    if (itag != null)
                    {
                        itag.WriteValue = false;
                        EventLog.LogTrace("Successfully unset Test Mode");
                    }
                    else
                    {
                        EventLog.LogWarn("Unset Test Mode FAILED");
                    }
                    // Runs in both branches, so a missing tag leaves only the log warning and no
                    // other feedback.
                    CloseCurrentPopup();
                });
            #endregion
        }
    }
}
