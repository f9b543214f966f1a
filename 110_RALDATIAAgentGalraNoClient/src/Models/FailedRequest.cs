/*
 * Describes a request: id, whether it was a POST, its payload, its URL and an Imp flag.
 */
namespace RALDATIA.Agent.GalraNoClient.Models

{
    class FailedRequest

    {
        public Guid Id { get; set; }

        public bool Post { get; set; }

        public object? Data { get; set; }

        public string Url { get; set; }

        public bool Imp { get; set; }
    }
}
