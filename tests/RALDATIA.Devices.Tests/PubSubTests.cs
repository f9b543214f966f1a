using PubSub;
using Xunit;

namespace RALDATIA.Devices.Tests;

public class PubSubTests
{
    private record Ping(int Value);

    [Fact]
    public void Publish_ReachesEverySubscriberOfTheType_UntilUnsubscribed()
    {
        var hub = new Hub();
        var publisher = new Publisher(hub);
        var subscriber = new Subscriber(hub);
        var first = new object();
        var second = new object();
        var received = new List<string>();
        subscriber.Subscribe<Ping>(first, p => received.Add("first " + p.Value));
        subscriber.Subscribe<Ping>(second, p => received.Add("second " + p.Value));
        subscriber.Subscribe<string>(second, s => received.Add("string " + s));

        publisher.Publish(new Ping(1));
        subscriber.Unsubscribe<Ping>(first);
        publisher.Publish(new Ping(2));
        subscriber.Unsubscribe(second);
        publisher.Publish(new Ping(3));
        publisher.Publish("x");

        Assert.Equal(["first 1", "second 1", "second 2"], received);
        GC.KeepAlive(first);
        GC.KeepAlive(second);
    }
}
