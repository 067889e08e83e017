using System;

namespace GaltaLix.Events
{
    /// <summary>
    /// Raises events on the calling thread; an event with no subscriber is skipped.
    /// </summary>
    public static class EventHelper
    {
        public static void FireEvent(this object sender, EventHandler handler)
        {
            handler?.Invoke(sender, EventArgs.Empty);
        }

        public static void FireEvent<T>(this object sender, EventHandler<T> handler, T args)
        {
            handler?.Invoke(sender, args);
        }
    }
}
