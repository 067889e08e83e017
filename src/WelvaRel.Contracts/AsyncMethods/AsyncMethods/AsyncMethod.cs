/*
 * Base for an operation that takes no input and runs through the thread manager's queue. A
 * subclass implements Run, and callers call only Enqueue. The thread manager and project are fixed
 * at construction and shared by every Run.
 */
using GaltaLix.Events;
using WelvaRel.ProjectInfo;

namespace WelvaRel.AsyncMethods.AsyncMethods
{
    /// <summary>
    /// An operation without a parameter: Enqueue queues Run on the thread manager's thread.
    /// </summary>
    public abstract class AsyncMethod : NotifyPropertyChanged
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
        public void Enqueue()
        {
            // The thread manager's actions always take two arguments. This overload queues none,
            // so the lambda ignores both and just calls Run.
            ThreadManager.Enqueue((parameter1, parameter2) => Run());
        }

        protected abstract void Run();
        #endregion
    }
}
