/*
 * Base for an operation that takes two inputs and runs through the thread manager's queue. A
 * subclass implements a typed Run, and callers pass both values to Enqueue. The values are held
 * untyped until the queued action runs.
 */
using GaltaLix.Events;
using WelvaRel.ProjectInfo;

namespace WelvaRel.AsyncMethods.AsyncMethods
{
    /// <summary>
    /// An operation with two parameters: Enqueue queues Run with both on the thread manager's
    /// thread.
    /// </summary>
    public abstract class AsyncMethod<T1, T2> : NotifyPropertyChanged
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
        public void Enqueue(T1 parameter1, T2 parameter2)
        {
            // Both values travel as object, so value types are boxed, and they are cast back to T1
            // and T2 when the action runs. The casts assume the thread manager passes them back in
            // the order they were queued.
            ThreadManager.Enqueue((queued1, queued2) => Run((T1)queued1, (T2)queued2), parameter1, parameter2);
        }

        protected abstract void Run(T1 parameter1, T2 parameter2);
        #endregion
    }
}
