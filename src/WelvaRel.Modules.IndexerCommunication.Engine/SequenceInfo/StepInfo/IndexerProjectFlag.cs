/*
 * Describes one numbered flag: whether it is enabled, its number, a text description and its
 * FlagStates state. Number is clamped into 1 to 90 on every set, and a new flag gets a description
 * built from that clamped number.
 */
using GaltaLix.Events;
using WelvaRel.ProjectInfo.StepInfo;

namespace WelvaRel.Modules.IndexerCommunication.Engine.SequenceInfo.StepInfo
{
    public class IndexerProjectFlag : NotifyPropertyChanged, IProjectFlag
    {
        public bool EnableFlag
        {
            get { return _EnableFlag; }
            set { SetProperty(ref _EnableFlag, value); }
        }
        bool _EnableFlag;

        /// <summary>
        /// Clamped, not rejected: 0 becomes 1 and 95 becomes 90.
        /// </summary>
        public int Number
        {
            get
            {
                return _Number;
            }
            set
            {
                if (value >= 1 && value <= 90)
                {
                    SetProperty(ref _Number, value);
                }
                else if (value < 1)
                {
                    SetProperty(ref _Number, 1);
                }
                else if (value > 90)
                {
                    SetProperty(ref _Number, 90);
                }
            }
        }
        int _Number;

        public string Description
        {
            get { return _Description; }
            set { SetProperty(ref _Description, value); }
        }
        string _Description;

        public FlagStates State
        {
            get { return _State; }
            set { SetProperty(ref _State, value); }
        }
        FlagStates _State;

        public IndexerProjectFlag()
            : this(1)
        {

        }

        public IndexerProjectFlag(int number)
        {
            EnableFlag = false;
            Number = number;
            // Built after Number is set, so it shows the clamped value: 7 gives Flag07 and 120
            // gives Flag90.
            Description = string.Format("Flag{0}", Number.ToString("D2"));
            State = FlagStates.Low;
        }

        /// <summary>
        /// Description is copied as is rather than rebuilt, while Number passes through the clamp.
        /// </summary>
        public IndexerProjectFlag(IProjectFlag projectFlag)
        {
            EnableFlag = projectFlag.EnableFlag;
            Number = projectFlag.Number;
            Description = projectFlag.Description;
            State = projectFlag.State;
        }
    }
}
