// STAND-IN, not the controller maker's library: small working publishers written from the calls
// the client modules (Ixbeza.IEC61131.RMI.Modules) make. Handlers run outside the locks, so a
// handler may subscribe or unsubscribe.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixbeza.IEC61131.RMI.Util
{
    public class Subscriber<T>
    {
        public delegate void EventOccurred(object sender, T evt);
    }

    /// <summary>
    /// Plain list of handlers; the events tell the owner when the first handler arrives and when
    /// the last one leaves, so it can open or close the controller subscription.
    /// </summary>
    public class Publisher<T>
    {
        private readonly List<Subscriber<T>.EventOccurred> _Handlers = new List<Subscriber<T>.EventOccurred>();

        public event EventHandler SubscriptionListNotEmpty;
        public event EventHandler SubscriptionListEmpty;

        public void Subscribe(Subscriber<T>.EventOccurred handler)
        {
            bool first;
            lock (_Handlers)
            {
                first = _Handlers.Count == 0;
                _Handlers.Add(handler);
            }
            if (first)
            {
                SubscriptionListNotEmpty?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Unsubscribe(Subscriber<T>.EventOccurred handler)
        {
            bool last;
            lock (_Handlers)
            {
                last = _Handlers.Remove(handler) && _Handlers.Count == 0;
            }
            if (last)
            {
                SubscriptionListEmpty?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Publish(T evt)
        {
            Subscriber<T>.EventOccurred[] handlers;
            lock (_Handlers) handlers = _Handlers.ToArray();
            foreach (var handler in handlers)
            {
                handler(this, evt);
            }
        }
    }

    /// <summary>
    /// Handlers kept per key (axis name, I/O id, ...); the events fire per key.
    /// </summary>
    public class CompositePublisher<T, K>
    {
        public class CompositePublisherEvent : EventArgs
        {
            public K key;
        }

        public delegate void CompositePublisherEventHandler(object sender, CompositePublisherEvent evt);

        private readonly Dictionary<K, List<Subscriber<T>.EventOccurred>> _Handlers = new Dictionary<K, List<Subscriber<T>.EventOccurred>>();

        public event CompositePublisherEventHandler SubscriptionListNotEmpty;
        public event CompositePublisherEventHandler SubscriptionListEmpty;

        public void Subscribe(Subscriber<T>.EventOccurred handler, K key)
        {
            bool first;
            lock (_Handlers)
            {
                List<Subscriber<T>.EventOccurred> handlers;
                if (!_Handlers.TryGetValue(key, out handlers))
                {
                    _Handlers[key] = handlers = new List<Subscriber<T>.EventOccurred>();
                }
                first = handlers.Count == 0;
                handlers.Add(handler);
            }
            if (first)
            {
                SubscriptionListNotEmpty?.Invoke(this, new CompositePublisherEvent { key = key });
            }
        }

        public void Unsubscribe(Subscriber<T>.EventOccurred handler, K key)
        {
            bool last;
            lock (_Handlers)
            {
                List<Subscriber<T>.EventOccurred> handlers;
                last = _Handlers.TryGetValue(key, out handlers) && handlers.Remove(handler) && handlers.Count == 0;
            }
            if (last)
            {
                SubscriptionListEmpty?.Invoke(this, new CompositePublisherEvent { key = key });
            }
        }

        public void Publish(T evt, K key)
        {
            Subscriber<T>.EventOccurred[] handlers;
            lock (_Handlers)
            {
                List<Subscriber<T>.EventOccurred> list;
                handlers = _Handlers.TryGetValue(key, out list) ? list.ToArray() : new Subscriber<T>.EventOccurred[0];
            }
            foreach (var handler in handlers)
            {
                handler(this, evt);
            }
        }
    }

    public class MaskedPublisher<T, M>
    {
        /// <summary>
        /// Combines the masks of several handlers into one and tells whether an event's mask
        /// concerns a handler.
        /// </summary>
        public interface IComposer
        {
            M Compose(M m1, M m2);
            bool Equals(M m1, M m2);
            bool Overlaps(M m1, M m2);
        }
    }

    /// <summary>
    /// Handlers kept per key, each with a mask; the key's composite mask is every handler's mask
    /// composed onto the empty mask, and CompositeMaskChanged fires whenever a subscribe or
    /// unsubscribe changes it. An event reaches the handlers of its key whose mask overlaps the
    /// event's mask.
    /// </summary>
    public class CompositeMaskedPublisher<T, M, K>
    {
        public class CompositeMaskedEvent : EventArgs
        {
            public K key;
            public M oldMask;
            public M newMask;
        }

        public delegate void CompositeMaskEventHandler(object source, CompositeMaskedEvent evt);

        private readonly MaskedPublisher<T, M>.IComposer _Composer;
        private readonly M _EmptyMask;
        private readonly Dictionary<K, List<KeyValuePair<Subscriber<T>.EventOccurred, M>>> _Handlers = new Dictionary<K, List<KeyValuePair<Subscriber<T>.EventOccurred, M>>>();

        public event CompositeMaskEventHandler CompositeMaskChanged;

        public CompositeMaskedPublisher(MaskedPublisher<T, M>.IComposer composer, M emptyMask)
        {
            _Composer = composer;
            _EmptyMask = emptyMask;
        }

        public void Subscribe(Subscriber<T>.EventOccurred handler, M mask, K key)
        {
            ChangeSubscription(key, handlers => handlers.Add(new KeyValuePair<Subscriber<T>.EventOccurred, M>(handler, mask)));
        }

        public void Unsubscribe(Subscriber<T>.EventOccurred handler, M mask, K key)
        {
            ChangeSubscription(key, handlers =>
            {
                var index = handlers.FindIndex(h => h.Key == handler && _Composer.Equals(h.Value, mask));
                if (index >= 0)
                {
                    handlers.RemoveAt(index);
                }
            });
        }

        public void Publish(T evt, M mask, K key)
        {
            KeyValuePair<Subscriber<T>.EventOccurred, M>[] handlers;
            lock (_Handlers)
            {
                List<KeyValuePair<Subscriber<T>.EventOccurred, M>> list;
                handlers = _Handlers.TryGetValue(key, out list) ? list.ToArray() : new KeyValuePair<Subscriber<T>.EventOccurred, M>[0];
            }
            foreach (var handler in handlers.Where(h => _Composer.Overlaps(h.Value, mask)))
            {
                handler.Key(this, evt);
            }
        }

        private void ChangeSubscription(K key, Action<List<KeyValuePair<Subscriber<T>.EventOccurred, M>>> change)
        {
            M oldMask, newMask;
            lock (_Handlers)
            {
                List<KeyValuePair<Subscriber<T>.EventOccurred, M>> handlers;
                if (!_Handlers.TryGetValue(key, out handlers))
                {
                    _Handlers[key] = handlers = new List<KeyValuePair<Subscriber<T>.EventOccurred, M>>();
                }
                oldMask = handlers.Aggregate(_EmptyMask, (composite, h) => _Composer.Compose(composite, h.Value));
                change(handlers);
                newMask = handlers.Aggregate(_EmptyMask, (composite, h) => _Composer.Compose(composite, h.Value));
            }
            if (!_Composer.Equals(oldMask, newMask))
            {
                CompositeMaskChanged?.Invoke(this, new CompositeMaskedEvent { key = key, oldMask = oldMask, newMask = newMask });
            }
        }
    }
}
