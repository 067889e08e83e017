/*
 * Holds what a step does after its move: a flag to wait on, a flag to set, and an optional time
 * delay. Both flags are created with the object and cannot be replaced from outside, only edited.
 */
using GaltaLix.Events;
using WelvaRel.ProjectInfo.StepInfo;
using System;

namespace WelvaRel.Modules.IndexerCommunication.Engine.SequenceInfo.StepInfo
{
    [Serializable]
    public class IndexerPostMove : NotifyPropertyChanged, IPostMove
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

        public bool EnableTimeDelay
        {
            get { return _EnableTimeDelay; }
            set { SetProperty(ref _EnableTimeDelay, value); }
        }
        bool _EnableTimeDelay;

        public int TimeDelay
        {
            get { return _TimeDelay; }
            // Stored without any range check, unlike the step and flag numbers.
            set { SetProperty(ref _TimeDelay, value); }
        }
        int _TimeDelay;

        /// <summary>
        /// EnableTimeDelay is left at its default false, so a new post-move has the delay switched
        /// off.
        /// </summary>
        public IndexerPostMove()
        {
            WaitFlag = new IndexerProjectFlag();
            SetFlag = new IndexerProjectFlag();
            TimeDelay = 0;
        }

        /// <summary>
        /// Each flag is copied into a new object; the time delay and its switch are copied as they
        /// stand.
        /// </summary>
        public IndexerPostMove(IPostMove postMove)
        {
            WaitFlag = new IndexerProjectFlag(postMove.WaitFlag);
            SetFlag = new IndexerProjectFlag(postMove.SetFlag);
            EnableTimeDelay = postMove.EnableTimeDelay;
            TimeDelay = postMove.TimeDelay;
        }
    }
}
