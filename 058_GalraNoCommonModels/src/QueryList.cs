/*
 * One page of items plus the total count across all pages.
 */
using System.Collections.Generic;
using JetBrains.Annotations;

namespace GalraNo.Common.Models
{
    public class QueryList<T>
    {
        public IEnumerable<T> Items { get; set; }

        public long Total { get; set; }

        [UsedImplicitly]
        private QueryList()
        { }

        public QueryList(IEnumerable<T> items, long total)
        {
            Items = items;
            Total = total;
        }

        /// <summary>
        /// Each read builds a new empty instance with total 0, so callers never share one list.
        /// </summary>
        public static QueryList<T> Empty => new QueryList<T>(new List<T>(), 0);
    }
}
