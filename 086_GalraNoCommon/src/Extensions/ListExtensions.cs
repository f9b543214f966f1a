using System.Collections.Generic;

namespace GalraNo.Common.Extensions
{
    public static class ListExtensions
    {
        /// <summary>
        /// Add a new item to a <see cref="List{T}"/> if it does not exist in that list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static bool AddIfEqualNotExists<T>(this List<T> list, T item)
        {
            // Uses object.Equals, so the check is by value only where T overrides Equals; it scans
            // the whole list each call.
            if (list.TrueForAll(i => !Equals(i, item)))
            {
                list.Add(item);
                return true;
            }

            return false;
        }
    }
}
