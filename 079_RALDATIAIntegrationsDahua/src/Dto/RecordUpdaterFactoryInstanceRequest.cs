/*
 * Params that ask the device for an updater object by name, such as TrafficList.
 */
namespace RALDATIA.Integrations.Dahua.Dto
{
    public class RecordUpdaterFactoryInstanceRequest
    {
        public static string MethodName => "RecordUpdater.factory.instance";

        public string Name { get; set; } = string.Empty;
    }
}
