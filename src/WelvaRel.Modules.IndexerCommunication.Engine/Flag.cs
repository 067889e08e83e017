/*
 * Holds a numbered flag whose Number and State raise property-change notifications through
 * SetProperty, with every new flag starting in the Off state.
 */
using GaltaLix.Events;
using WelvaRel.ProjectInfo.StepInfo;

namespace WelvaRel.Modules.IndexerCommunication.Engine
{
    public class Flag : NotifyPropertyChanged, IFlag
    {
        #region Private Members

        private int _Number;
        private FlagStates _State;
        #endregion

        #region Public Properties

        public int Number
        {
            get { return _Number; }
            set { SetProperty(ref _Number, value, nameof(Number)); }
        }
        public FlagStates State
        {
            get { return _State; }
            set { SetProperty(ref _State, value, nameof(State)); }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The number is stored as given without any range check, so zero or negative values are
        /// accepted.
        /// </summary>
        public Flag(int number)
        {
            Number = number;
            State = FlagStates.Off;
        }
        #endregion
    }
}
