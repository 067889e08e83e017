/*
 * Keeps recent log events in an observable collection and trims it from a background thread. Write
 * renders each event with the target's layout and inserts it at index 0, so the last item is the
 * earliest inserted. The cleanup thread checks every half second. It removes from the end while
 * the count exceeds MaxItems or the last item is older than MaxAge. Closing aborts and joins that
 * thread, and initializing starts a new one if it has ended.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using NLog;
using NLog.Layouts;
using NLog.Targets;
using GaltaLix.Threading;

namespace GaltaLix.Logging
{
    public class WpfNlogTarget : TargetWithLayout
    {
        private Thread WorkerThread;
        private int _MaxItems = 5000;
        public int MaxItems
        {
            get { return _MaxItems; }
            set { _MaxItems = value; }
        }

        private TimeSpan _MaxAge = new TimeSpan(24,0,0);
        public TimeSpan MaxAge
        {
            get { return _MaxAge; }
            set { _MaxAge = value; }
        }

        internal readonly ThreadSafeObservableCollection<WpfLogItem> _MemoryItems = new ThreadSafeObservableCollection<WpfLogItem>();
        public ObservableCollection<WpfLogItem> MemoryItems
        {
            get { return _MemoryItems;}
        }

        public WpfNlogTarget()
        {
            // Trimming starts at construction, before NLog initializes the target; a background
            // thread does not keep the process alive.
            WorkerThread = new Thread(CleanupThread) { IsBackground = true };
            WorkerThread.Start();
        }

        private void CleanupThread()
        {
            // The condition holds for the running thread, so the loop runs until CloseTarget
            // aborts it.
            while (Thread.CurrentThread.IsAlive)
            {

                // One item goes per pass with no sleep in between. With MaxItems 5000 and 5003
                // items, the three oldest go in quick succession before the next half-second wait.
                if (_MemoryItems.Count > MaxItems || (_MemoryItems.Any() && DateTime.Now.Subtract(_MemoryItems.Last().Timestamp) > MaxAge))
                {
                    _MemoryItems.ThreadSafeRemove(_MemoryItems.Last());
                } 
                else
                {
                    Thread.Sleep(500);
                }
            }
        }

        protected override void Write(LogEventInfo logEvent)
        {
            AddItem(logEvent, this.Layout);
        }

        private void AddItem(LogEventInfo logEventInfo, Layout layout)
        {
            var item = new WpfLogItem
            {
                Timestamp = logEventInfo.TimeStamp, Severity = logEventInfo.Level, Message = layout.Render(logEventInfo),
            };
            // Inserting at index 0 keeps the newest entry first, so the cleanup loop can trim the
            // oldest from the end.
            _MemoryItems.ThreadSafeInsert(0, item);
        }
        
        /// <summary>
        /// A target closed by an earlier configuration is initialized again by the next one, so the
        /// cleanup thread that closing ended is started anew.
        /// </summary>
        protected override void InitializeTarget()
        {
            base.InitializeTarget();
            if (!WorkerThread.IsAlive)
            {
                WorkerThread = new Thread(CleanupThread) { IsBackground = true };
                WorkerThread.Start();
            }
        }

        protected override void CloseTarget()
        {
            WorkerThread.Abort();
            // Waits until the thread has ended, so a later InitializeTarget sees it stopped.
            WorkerThread.Join();
            base.CloseTarget();
        }
    }
}
