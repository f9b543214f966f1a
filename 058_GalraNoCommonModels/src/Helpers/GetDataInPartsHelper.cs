/*
 * Runs a lookup over a Guid array in batches of Request.GuidParametersBatchSize, starts every
 * batch call at once and concatenates their results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalraNo.Common.Extensions;
using GalraNo.Common.Models.Exceptions;

namespace GalraNo.Common.Models.Helpers
{
    public static class GetDataInPartsHelper
    {
        public static async Task<T[]> GetDataInParts<T>(
            this Guid[] ids,
            Func<Guid[], Task<T[]>> actionPart)
        {
            // Empty input returns an empty array without calling actionPart.
            if (!ids.Any())
            {
                return Array.Empty<T>();
            }

            // Duplicates are removed only here; the batchSize overload passes ids through
            // unchanged.
            return await GetDataInParts(Request.GuidParametersBatchSize, ids.Distinct().ToArray(), actionPart);
        }

        public static async Task<T[]> GetDataInParts<T>(
            int batchSize,
            Guid[] ids,
            Func<Guid[], Task<T[]>> actionPart)
        {
            var fileTasks = new List<Task<T[]>>();

            foreach (var batch in ids.BatchArray(batchSize))
            {
                fileTasks.Add(actionPart(batch));
            }

            // If any batch fails, awaiting WhenAll rethrows and no results are returned.
            await Task.WhenAll(fileTasks.Cast<Task>().ToArray());

            // Results keep batch order, and Result does not block because every task has
            // completed.
            return fileTasks.SelectMany(x => x.Result).ToArray();
        }
    }
}
