/*
 * Start and end indexes of a paged query, plus a page-restriction flag.
 */
namespace GalraNo.Common.Models
{
    public interface IQueryWithIndexes
    {
        int? StartIndex { get; set; }

        int? EndIndex { get; set; }

        bool IgnoreMaxPageRestriction { get; set; }
    }
}
