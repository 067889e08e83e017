/*
 * MEF-exported view model for the alarms sub-page. Composition fills its engine properties, the
 * two reset methods and the alarm-reference popup view model after construction. The constructor's
 * commands therefore read these dependencies only when they execute, not when they are built. Each
 * reset command only enqueues its imported asynchronous method. The reference command asks the
 * parent application view model to show the imported popup.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using GaltaLix;
using WelvaRel.AsyncMethods.Monitor;
using WelvaRel.IndexerCommunication;
using WelvaRel.UserInterface;
using WelvaRel.UserInterface.Popups;

namespace WelvaRel.Application.UserInterface.Screens.Pages.Monitor.Alarms
{
    [Export]
    public class ViewModel : SubPageViewModel
    {
        #region Object representations

        #region IndexerEngine

        private IEngineProperties _IndexerEngine;
        [Import]
        public IEngineProperties IndexerEngine
        {
            get { return _IndexerEngine; }
            set { SetProperty(ref _IndexerEngine, value); }
        }
        #endregion
        #endregion

        #region AsyncMethods

        #region ResetActiveAlarmsMethod

        private IResetActiveAlarmsMethod _ResetActiveAlarmsMethod;
        [Import]
        public IResetActiveAlarmsMethod ResetActiveAlarmsMethod
        {
            get { return _ResetActiveAlarmsMethod; }
            set { SetProperty(ref _ResetActiveAlarmsMethod, value); }
        }
        #endregion

        #region ResetAlarmHistoryMethod

        private IResetAlarmHistoryMethod _ResetAlarmHistoryMethod;
        [Import]
        public IResetAlarmHistoryMethod ResetAlarmHistoryMethod
        {
            get { return _ResetAlarmHistoryMethod; }
            set { SetProperty(ref _ResetAlarmHistoryMethod, value); }
        }
        #endregion

        #endregion

        #region Popups
        /// <summary>
        /// This is a public field rather than a property, so assigning it raises no change
        /// notification, unlike the imports above.
        /// </summary>
        [Import]
        public Popups.AlarmReference.ViewModel AlarmReferenceViewModel;
        #endregion

        public ViewModel()
        {
            // The lambdas read the properties at execution time, so whatever instance was assigned
            // last through a setter is the one that runs.
            ResetActiveAlarmsCommand = new RelayCommand
                (
                    p => ResetActiveAlarmsMethod.Enqueue()
                );

            ResetAlarmHistoryCommand = new RelayCommand
                (
                    p => ResetAlarmHistoryMethod.Enqueue()
                );

            OpenAlarmReferenceCommand = new RelayCommand
                (
                    p => ApplicationViewModel.ChangePopup(AlarmReferenceViewModel)
                );

        }

        #region commands

        #region ResetActiveAlarms

        public ICommand ResetActiveAlarmsCommand { get; protected set; }
        #endregion

        #region ResetAlarmHistory

        public ICommand ResetAlarmHistoryCommand { get; protected set; }
        #endregion

        #region OpenAlarmReference

        public ICommand OpenAlarmReferenceCommand { get; protected set; }
        #endregion

        #endregion
    }
}
