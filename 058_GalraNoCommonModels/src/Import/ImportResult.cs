/*
 * Counters and per-row outcomes of one import run.
 */
namespace GalraNo.Common.Models.Import
{
    public class ImportResult
    {
        public string Message { get; set; }

        public long IncomeTotal { get; set; }

        public long Added { get; set; }

        public long Updated { get; set; }

        public long Deleted { get; set; }

        public long Skipped { get; set; }

        public long NotUniqueInputItems { get; set; }

        public CreateOrUpdateResultDto[] CreateOrUpdateResults { get; set; }

        public ImportResult()
        {
        }

        /// <summary>
        /// IncomeTotal and CreateOrUpdateResults are not set here and stay 0 and null unless
        /// assigned afterwards, as UploadResult does.
        /// </summary>
        public ImportResult(long added, long updated, long deleted, long skipped, long notUniqueInputItems,
            string message)
        {
            Added = added;
            Updated = updated;
            Deleted = deleted;
            Skipped = skipped;
            NotUniqueInputItems = notUniqueInputItems;
            Message = message;
        }
    }
}
