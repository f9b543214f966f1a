namespace GalraNo.RoomBooking.Abstractions.Clients
{
    /// <summary>
    /// Meetings client used with an API key; same calls as <see cref="IMeetingsClient"/>.
    /// </summary>
    public interface IMeetingsApiKeyClient : IMeetingsClient
    {
    }
}
