/*
 * Reads every page of a paged source in steps of 100 rows and returns all items with the last
 * total reported.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalraNo.Common.Models.Helpers
{
    public static class GetDataInPagesHelper
    {
        public static async Task<QueryList<T>> GetDataInPages<T>(PageQuery pageQuery,
            Func<PageQuery, Task<QueryList<T>>> getPage)
        {
            var items = new List<T>();
            // The caller's PageQuery is changed in place and keeps the last window after the
            // method returns.
            pageQuery.StartIndex = 0;
            var total = long.MaxValue;

            while (pageQuery.StartIndex < total)
            {
                // EndIndex is inclusive: the first request asks for 0–99 and the next for 100–199.
                pageQuery.EndIndex = pageQuery.StartIndex + 100 - 1;

                var page = await getPage(pageQuery);

                // The total from each page bounds the loop; for example, a total of 250 gives
                // requests starting at 0, 100 and 200.
                total = page.Total;
                items.AddRange(page.Items);

                pageQuery.StartIndex = pageQuery.StartIndex + 100;
            }

            return new QueryList<T>(items.ToArray(), total);
        }
    }
}
