using System.Collections.Concurrent;

namespace WelvaRel.UserInterface
{
    /// <summary>
    /// A first-in first-out queue that one thread may fill while another empties it.
    /// </summary>
    public class ObservableQueue<T> : ConcurrentQueue<T>
    {
        /// <summary>
        /// Removes and returns the oldest item, or the type's default when the queue is empty.
        /// </summary>
        public T Dequeue()
        {
            T item;
            TryDequeue(out item);
            return item;
        }
    }
}
