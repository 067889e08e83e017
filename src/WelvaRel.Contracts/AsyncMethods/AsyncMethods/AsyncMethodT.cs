using GaltaLix.Events;
using WelvaRel.ProjectInfo;

namespace WelvaRel.AsyncMethods.AsyncMethods
{
    /// <summary>
    /// An operation with one parameter: Enqueue queues Run with that parameter on the thread
    /// manager's thread.
    /// </summary>
    public abstract class AsyncMethod<T> : NotifyPropertyChanged
    {
        #region Properties
        protected IThreadManager ThreadManager { get; private set; }
        public IProject Project { get; private set; }
        #endregion

        #region Constructor(s)
        protected AsyncMethod(IThreadManager threadManager, IProject project)
        {
            ThreadManager = threadManager;
            Project = project;
        }
        #endregion

        #region Methods
        public void Enqueue(T parameter)
        {
            ThreadManager.Enqueue((queued, unused) => Run((T)queued), parameter);
        }

        protected abstract void Run(T parameter);
        #endregion
    }
}
