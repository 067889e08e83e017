/*
 * Holds what a step does before its move: a flag to wait on and a flag to set, each its own
 * IndexerProjectFlag created with the object.
 */
using GaltaLix.Events;
using WelvaRel.ProjectInfo.StepInfo;

namespace WelvaRel.Modules.IndexerCommunication.Engine.SequenceInfo.StepInfo
{
    public class IndexerPreMove : NotifyPropertyChanged, IPreMove
    {
        public IProjectFlag WaitFlag
        {
            get { return _WaitFlag; }
            private set { SetProperty(ref _WaitFlag, value); }
        }
        IProjectFlag _WaitFlag;

        public IProjectFlag SetFlag
        {
            get { return _SetFlag; }
            private set { SetProperty(ref _SetFlag, value); }
        }
        IProjectFlag _SetFlag;

        public IndexerPreMove()
        {
            WaitFlag = new IndexerProjectFlag();
            SetFlag = new IndexerProjectFlag();
        }

        /// <summary>
        /// Both flags are copied into new objects, so the source flags are not shared.
        /// </summary>
        public IndexerPreMove(IPreMove preMove)
        {
            WaitFlag = new IndexerProjectFlag(preMove.WaitFlag);
            SetFlag = new IndexerProjectFlag(preMove.SetFlag);
        }
    }
}
