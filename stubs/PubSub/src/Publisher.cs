// Stand-in for the PubSub package (not served here): IPublisher over a Hub.
namespace PubSub
{
    public class Publisher : IPublisher
    {
        private readonly Hub _hub;

        public Publisher(Hub hub)
        {
            _hub = hub;
        }

        public void Publish<T>(T data) => _hub.Publish(data);
    }
}
