using WelvaRel.IndexerCommunication;
using WelvaRel.UserInterface.Popups;
using System.ComponentModel.Composition;

namespace WelvaRel.Application.UserInterface.Screens.Popups.AlarmReference
{
    /// <summary>
    /// Read-only alarm list. The screen binds its grid directly to IndexerEngine.TsActiveAlarms.
    /// </summary>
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
    }
}
