// Stand-in for the PubSub package (not served here): ISubscriber over a Hub.
namespace PubSub
{
    public class Subscriber : ISubscriber
    {
        private readonly Hub _hub;

        public Subscriber(Hub hub)
        {
            _hub = hub;
        }

        public bool Exists<T>(object subscriber) => _hub.Exists<T>(subscriber);

        public void Subscribe<T>(object subscriber, Action<T> handler) => _hub.Subscribe(subscriber, handler);

        public void Unsubscribe(object subscriber) => _hub.Unsubscribe(subscriber);

        public void Unsubscribe<T>(object subscriber) => _hub.Unsubscribe<T>(subscriber);

        public void Unsubscribe<T>(object subscriber, Action<T> handler) => _hub.Unsubscribe(subscriber, handler);
    }
}
