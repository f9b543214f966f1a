// Stand-in for the PubSub package (not served here): a small in-process publish/subscribe hub.
namespace PubSub
{
    public class Hub
    {
        private static readonly Hub _default = new Hub();

        private readonly object _locker = new object();
        private readonly List<Handler> _handlers = new List<Handler>();

        public static Hub Default => _default;

        public void Publish<T>(T data = default)
        {
            List<Handler> handlers;
            lock (_locker)
            {
                _handlers.RemoveAll(h => !h.Sender.IsAlive);
                handlers = _handlers.Where(h => h.Type.IsAssignableFrom(typeof(T))).ToList();
            }

            foreach (var handler in handlers)
            {
                if (handler.Sender.IsAlive)
                    ((Action<T>)handler.Action)(data);
            }
        }

        public void Subscribe<T>(object subscriber, Action<T> handler)
        {
            lock (_locker)
            {
                _handlers.Add(new Handler(subscriber, typeof(T), handler));
            }
        }

        public void Unsubscribe(object subscriber)
        {
            lock (_locker)
            {
                _handlers.RemoveAll(h => !h.Sender.IsAlive || ReferenceEquals(h.Sender.Target, subscriber));
            }
        }

        public void Unsubscribe<T>(object subscriber, Action<T> handler = null)
        {
            lock (_locker)
            {
                _handlers.RemoveAll(h => !h.Sender.IsAlive || (ReferenceEquals(h.Sender.Target, subscriber) && h.Type == typeof(T)
                    && (handler == null || Equals(h.Action, handler))));
            }
        }

        public bool Exists<T>(object subscriber)
        {
            lock (_locker)
            {
                return _handlers.Any(h => ReferenceEquals(h.Sender.Target, subscriber) && h.Type == typeof(T));
            }
        }

        private sealed class Handler
        {
            public Handler(object subscriber, Type type, Delegate action)
            {
                Sender = new WeakReference(subscriber);
                Type = type;
                Action = action;
            }

            public WeakReference Sender { get; }
            public Type Type { get; }
            public Delegate Action { get; }
        }
    }
}
