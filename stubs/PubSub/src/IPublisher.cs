// Stand-in for the PubSub package (not served here): publishing side of the in-process hub.
namespace PubSub
{
    public interface IPublisher
    {
        void Publish<T>(T data);
    }
}
