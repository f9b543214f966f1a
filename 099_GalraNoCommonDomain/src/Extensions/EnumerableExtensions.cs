using System.Collections.Generic;
using System.Linq;

namespace GalraNo.Common.Domain.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// True when the sequence is not null and has at least one item.
        /// </summary>
        public static bool ExistsAndAny<T>(this IEnumerable<T> source)
        {
            return source != null && source.Any();
        }
    }
}
