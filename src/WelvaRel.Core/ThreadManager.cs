/*
 * Runs queued actions one at a time, in queue order, on a dedicated thread that exists only while
 * work is waiting. Enqueue adds an action with up to two arguments to an observable queue and,
 * under a lock, starts an STA thread if none is running. ExecutionLoop dequeues and invokes
 * actions until it finds the queue empty, then clears ExecutionThread so the next Enqueue starts a
 * fresh thread.
 */
using System;
using System.Threading;
using WelvaRel.UserInterface;

namespace WelvaRel.Core
{
    public class ThreadManager : GaltaLix.Events.NotifyPropertyChanged, WelvaRel.AsyncMethods.AsyncMethods.IThreadManager
    {
        public Thread ExecutionThread { get; private set; }
        private readonly object LockObject = new object();

        private ObservableQueue<Tuple<Action<object, object>, object, object>> _ActionQueue;
        public ObservableQueue<Tuple<Action<object, object>, object, object>> ActionQueue
        {
            get { return _ActionQueue; }
            protected set { SetProperty(ref _ActionQueue, value); }
        }

        public ThreadManager()
        {
            ActionQueue = new ObservableQueue<Tuple<Action<object, object>, object, object>>();
        }

        public void Enqueue(Action<object, object> action)
        {
            Enqueue(action, null);
        }

        public void Enqueue(Action<object, object> action, object parameter)
        {
            Enqueue(action, parameter, null);
        }

        /// <summary>
        /// The item is queued before the lock is taken, so a running loop may pick it up before
        /// this call returns. The shorter overloads pass null for the missing arguments.
        /// </summary>
        public void Enqueue(Action<object, object> action, object parameter1, object parameter2)
        {
            ActionQueue.Enqueue(new Tuple<Action<object, object>, object, object>(action, parameter1, parameter2));

            lock (LockObject)
            {
                if (ExecutionThread == null)
                {
                    ExecutionThread = new Thread(ExecutionLoop);
                    ExecutionThread.SetApartmentState(ApartmentState.STA);
                    ExecutionThread.Start();
                }
            }
        }

        protected virtual void ExecutionLoop()
        {
            while (true)
            {
                // The empty check and the clearing share Enqueue's lock, so an item queued while
                // this thread finishes is either run here or finds no thread and starts one.
                lock (LockObject)
                {
                    if (ActionQueue.Count == 0)
                    {
                        ExecutionThread = null;
                        return;
                    }
                }
                var nextItem = ActionQueue.Dequeue();
                nextItem.Item1.Invoke(nextItem.Item2, nextItem.Item3);
            }
        }
    }
}
