/*
 * Holds one sequence step for the indexer: its number, the pre-move flags, the move, the post-move
 * flags and delay, the branching targets and free-text comments. Every property is stored through
 * SetProperty from the NotifyPropertyChanged base. Both filled constructors give the step its own
 * new part objects, so a step copied from another IStepData shares no part with its source.
 */
using GaltaLix.Events;
using WelvaRel.Modules.IndexerCommunication.Engine.SequenceInfo.StepInfo;
using WelvaRel.ProjectInfo;
using WelvaRel.ProjectInfo.StepInfo;

namespace WelvaRel.Modules.IndexerCommunication.Engine.SequenceInfo
{
    public class IndexerStepData : NotifyPropertyChanged, IStepData
    {
        public int StepNumber
        {
            get { return _StepNumber; }
            set { SetProperty(ref _StepNumber, value); }
        }
        int _StepNumber;

        public IPreMove PreMove
        {
            get { return _PreMove; }
            set { SetProperty(ref _PreMove, value); }
        }
        IPreMove _PreMove;

        public IMove Move
        {
            get { return _Move; }
            set { SetProperty(ref _Move, value); }
        }
        IMove _Move;

        public IPostMove PostMove
        {
            get { return _PostMove; }
            set { SetProperty(ref _PostMove, value); }
        }
        IPostMove _PostMove;

        public IBranching Branching
        {
            get { return _Branching; }
            set { SetProperty(ref _Branching, value); }
        }
        IBranching _Branching;

        public string Comments
        {
            get { return _Comments; }
            set { SetProperty(ref _Comments, value); }
        }
        string _Comments;

        public IndexerStepData()
            : this(0)
        {
        
        }

        /// <summary>
        /// Wraps each part of step in a new Indexer part through that part's copy constructor, so
        /// edits here do not reach the source; a null step throws on the first member access.
        /// </summary>
        public IndexerStepData(IStepData step)
        {
            StepNumber = step.StepNumber;
            PreMove = new IndexerPreMove(step.PreMove);
            Move = new IndexerMove(step.Move);
            PostMove = new IndexerPostMove(step.PostMove);
            Branching = new IndexerBranching(step.Branching);
            Comments = step.Comments;
        }

        /// <summary>
        /// Every part starts at its defaults, and comments start empty, not null.
        /// </summary>
        public IndexerStepData(int stepNumber)
        {
            StepNumber = stepNumber;
            PreMove = new IndexerPreMove();
            Move = new IndexerMove();
            PostMove = new IndexerPostMove();
            Branching = new IndexerBranching();
            Comments = string.Empty;
        }
    }
}
