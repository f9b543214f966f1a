/*
 * Import result tied to an uploaded file id, built by copying every field of an existing
 * ImportResult.
 */
using System;

namespace GalraNo.Common.Models.Import
{
    public class UploadResult : ImportResult
    {
        public Guid FileId { get; set; }

        public UploadResult()
        {
        }

        /// <summary>
        /// importResult must not be null; its CreateOrUpdateResults array is shared by reference,
        /// not copied.
        /// </summary>
        public UploadResult(Guid fileId, ImportResult importResult)
            : base(importResult.Added, importResult.Updated, importResult.Deleted, importResult.Skipped, importResult.NotUniqueInputItems, importResult.Message)
        {
            // Copied apart because the base constructor does not take them.
            IncomeTotal = importResult.IncomeTotal;
            CreateOrUpdateResults = importResult.CreateOrUpdateResults;
            FileId = fileId;
        }
    }
}
