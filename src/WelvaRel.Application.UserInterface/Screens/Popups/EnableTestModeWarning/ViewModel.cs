/*
 * Popup whose EnableTestModeCommand writes true to the WriteValue of the indexer's test-mode tag.
 * It logs a trace on success or a warning when the tag cannot be found, and then closes. The
 * engine is a composition import, so the command needs it filled before it runs.
 */
using System.Linq;
using System.Windows.Media.TextFormatting;
using GaltaLix;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;
using GaltaLix.Logging;
using System.ComponentModel.Composition;
using WelvaRel.IndexerCommunication;

namespace WelvaRel.Application.UserInterface.Screens.Popups.EnableTestModeWarning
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
        public System.Windows.Input.ICommand EnableTestModeCommand { get; private set; }

        #endregion

        #region Construction
        public ViewModel()
        {
            EnableTestModeCommand = new RelayCommand((p) =>
                {
                    // Looks up the tag by its TestModeEnabled id. A null result means the engine
                    // holds no such tag, which leads to the warning branch. With duplicate ids,
                    // only the first match gets the value.
                    ITag itag = IndexerEngine.IndexerTags.FirstOrDefault(t => t.Id == Tags.TestModeEnabled);
                    if (itag != null)
                    {                        
                        itag.WriteValue = true;
                        EventLog.LogTrace("Successfully set Test Mode");
                    }
                    else
                    {
                        EventLog.LogWarn("Set Test Mode FAILED");
                    }
                    // Closes whether or not the write happened, so a failure shows only in the
                    // log.
                    CloseCurrentPopup();
                });
        }
        #endregion        

    }
}
