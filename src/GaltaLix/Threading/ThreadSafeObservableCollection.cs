using System;
using System.Collections.ObjectModel;
using System.Threading;

namespace GaltaLix.Threading
{
    /// <summary>
    /// The user interface's synchronization context, set by the application when it starts.
    /// Without one, changes run on the calling thread.
    /// </summary>
    public static class UiThread
    {
        public static SynchronizationContext Context { get; set; }

        /// <summary>
        /// Runs the action on the user interface thread, or on the calling thread when there is
        /// none, and returns when it is done.
        /// </summary>
        public static void Run(Action action)
        {
            var context = Context;
            if (context == null || context == SynchronizationContext.Current)
                action();
            else
                context.Send(_ => action(), null);
        }
    }

    /// <summary>
    /// An observable collection that any thread may change: each change runs on the user
    /// interface thread when there is one, and under a lock otherwise. Each call returns when
    /// the change is made.
    /// </summary>
    public class ThreadSafeObservableCollection<T> : ObservableCollection<T>
    {
        private readonly object LockObject = new object();

        public void ThreadSafeAdd(T item)
        {
            Run(() => Add(item));
        }

        public void ThreadSafeInsert(int index, T item)
        {
            Run(() => Insert(index, item));
        }

        public void ThreadSafeRemove(T item)
        {
            Run(() => Remove(item));
        }

        public void ThreadSafeClear()
        {
            Run(Clear);
        }

        private void Run(Action action)
        {
            if (UiThread.Context == null)
            {
                lock (LockObject) action();
            }
            else
            {
                UiThread.Run(action);
            }
        }
    }
}
