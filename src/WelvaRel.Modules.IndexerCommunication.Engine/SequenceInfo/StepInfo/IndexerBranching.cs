/*
 * Holds a step's branch decision: a jump flag plus the step numbers to go to when the flag test is
 * true or false. Both step numbers are clamped into 0 to 200 when set, and the flag is always a
 * new object owned by this branching.
 */
using GaltaLix.Events;
using WelvaRel.ProjectInfo.StepInfo;
using System;

namespace WelvaRel.Modules.IndexerCommunication.Engine.SequenceInfo.StepInfo
{
    [Serializable]
    public class IndexerBranching : NotifyPropertyChanged, IBranching
    {
        public IProjectFlag JumpBranchFlag
        {
            get { return _JumpBranchFlag; }
            private set { SetProperty(ref _JumpBranchFlag, value); }
        }
        IProjectFlag _JumpBranchFlag;

        /// <summary>
        /// Out-of-range input is clamped rather than rejected: 250 is stored as 200 and -3 as 0.
        /// The backing field is _JumpFlagTrueStepNumber.
        /// </summary>
        public int NextTrueStepNumber
        {
            get
            {
                return _JumpFlagTrueStepNumber;
            }
            set
            {
                if (value >= 0 && value <= 200)
                {
                    SetProperty(ref _JumpFlagTrueStepNumber, value);
                }
                else if (value < 0)
                {
                    SetProperty(ref _JumpFlagTrueStepNumber, 0);
                }
                else if (value > 200)
                {
                    SetProperty(ref _JumpFlagTrueStepNumber, 200);
                }
            }
        }
        int _JumpFlagTrueStepNumber;

        /// <summary>
        /// Same 0 to 200 clamp as NextTrueStepNumber, so 201 becomes 200.
        /// </summary>
        public int NextFalseStepNumber
        {
            get
            {
                return _NextFalseStepNumber;
            }
            set
            {
                if (value >= 0 && value <= 200)
                {
                    SetProperty(ref _NextFalseStepNumber, value);
                }
                else if (value < 0)
                {
                    SetProperty(ref _NextFalseStepNumber, 0);
                }
                else if (value > 200)
                {
                    SetProperty(ref _NextFalseStepNumber, 200);
                }
            }
        }
        int _NextFalseStepNumber;

        public IndexerBranching()
        {
            JumpBranchFlag = new IndexerProjectFlag();
            NextTrueStepNumber = 0;
            NextFalseStepNumber = 0; 
        }

        /// <summary>
        /// Source step numbers pass through the setters, so values outside 0 to 200 are clamped on
        /// copy.
        /// </summary>
        public IndexerBranching(IBranching branching)
        {
            JumpBranchFlag = new IndexerProjectFlag(branching.JumpBranchFlag);
            NextFalseStepNumber = branching.NextFalseStepNumber;
            NextTrueStepNumber = branching.NextTrueStepNumber;
        }
    }
}
