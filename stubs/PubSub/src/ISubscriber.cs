// Stand-in for the PubSub package (not served here): subscribing side of the in-process hub.
namespace PubSub
{
    public interface ISubscriber
    {
        bool Exists<T>(object subscriber);
        void Subscribe<T>(object subscriber, Action<T> handler);
        void Unsubscribe(object subscriber);
        void Unsubscribe<T>(object subscriber);
        void Unsubscribe<T>(object subscriber, Action<T> handler);
    }
}
