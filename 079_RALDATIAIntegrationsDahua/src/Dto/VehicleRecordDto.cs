/*
 * Vehicle entry for the TrafficList; the provider fills both times as strings in yyyy-MM-dd
 * HH:mm:ss form.
 */
namespace RALDATIA.Integrations.Dahua.Dto
{
    public class VehicleRecordDto
    {
        public string PlateNumber { get; set; } = string.Empty;
        public string PlateType { get; set; } = "white";
        public string MasterOfCar { get; set; } = "Spedition";
        public string? BeginTime { get; set; }
        public string? CancelTime { get; set; }
    }
}
