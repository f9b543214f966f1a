/*
 * Params of an insert call: the updater handle as Object and the record to add.
 */
namespace RALDATIA.Integrations.Dahua.Dto
{
    public class RecordUpdaterInsertRequest<T>
    {
        public static string MethodName => "RecordUpdater.insert";

        public long Object { get; set; }
        public T Record { get; set; } = default!;
    }
}
