/*
 * Sort, filter and index-window parameters for a paged request.
 */
using JetBrains.Annotations;

namespace GalraNo.Common.Models
{
    public class PageQuery : IQueryWithIndexes
    {
        public static readonly int DefaultEndIndex = 29;

        public string Sort { get; set; }

        public string Filter { get; set; }

        public int? StartIndex { get; set; }

        /// <summary>
        /// With StartIndex 0, the default end of 29 asks for 30 rows, since both ends are
        /// inclusive.
        /// </summary>
        public int? EndIndex { get; set; } = DefaultEndIndex;

        public bool IgnoreMaxPageRestriction { get; set; }

        /// <summary>
        /// False whenever either index is null; StartIndex starts null, so a new query is not paged
        /// until it is set.
        /// </summary>
        public bool PageRequested => StartIndex != null && EndIndex != null;

        [UsedImplicitly]
        public PageQuery()
        { }
    }
}
