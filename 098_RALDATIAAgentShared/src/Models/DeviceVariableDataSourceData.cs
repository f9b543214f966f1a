using System.Collections.Generic;

namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// Configuration of a data-source device variable (one JSON value per language): the API to call,
    /// how often, and where the child variables are found in its answer.
    /// </summary>
    public class DeviceVariableDataSourceData
    {
        public string Url { get; set; }
        public Enums.HttpMethod HttpMethod { get; set; }
        public Dictionary<string, string> Headers { get; set; }
        public int RefreshTimeSec { get; set; }
        public ResponseSchemaItem[] ResponseSchema { get; set; }
    }

    /// <summary>
    /// A data-source configuration together with the language it was read for.
    /// </summary>
    public class DeviceVariableDataSourceDataDto
    {
        public DeviceVariableDataSourceData Data { get; set; }
        public string Language { get; set; }
    }
}
