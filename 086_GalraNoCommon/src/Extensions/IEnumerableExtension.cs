using System;
using System.Collections.Generic;
using System.Linq;

namespace GalraNo.Common.Extensions
{
    public static class IEnumerableExtension
    {
        /// <summary>
        /// Return an empty <see cref="IEnumerable{T}"/> if null
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="this"></param>
        /// <returns></returns>
        public static IEnumerable<T> EmptyIfNull<T>(this IEnumerable<T> @this)
        {
            return @this ?? Enumerable.Empty<T>();
        }

        /// <summary>
        /// Return an empty ICollection if null for things like <see cref="Enumerable.Any{TSource}(IEnumerable{TSource})" />
        /// when you do not want to allocate an empty list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="this"></param>
        /// <returns></returns>
        public static ICollection<T> EmptyIfNull<T>(this ICollection<T> @this)
        {
            return @this == null ? new T[0] : @this;
        }

        /// <summary>
        /// Compares as sets after a length check, so order is ignored and duplicates are only
        /// partly checked: {1,1,2} and {1,2,2} compare equal. Either argument being null throws.
        /// </summary>
        public static bool Equals<T>(IEnumerable<T> obj1, IEnumerable<T> obj2)
        {
            var firstTList = obj1 as T[] ?? obj1.ToArray();
            var secondTList = obj2 as T[] ?? obj2.ToArray();

            return firstTList.Length == secondTList.Length && !firstTList.Except(secondTList).Any();
        }

        /// <summary>
        /// Run an action on items foreach item of <see cref="IEnumerable{T}"/>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="this"></param>
        /// <param name="action"></param>
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> @this, Action<T> action)
        {
            // The source is materialised once so the action runs eagerly and the returned sequence
            // is not enumerated a second time.
            var _this = @this as T[] ?? @this.ToArray();
            foreach (var obj in _this)
            {
                action(obj);
            }

            return _this;
        }

        /// <summary>
        /// Split an <see cref="IEnumerable{T}"/> into batches and return an <see cref="IEnumerable{T[]}"/>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="batchSize"></param>
        /// <returns></returns>
        public static IEnumerable<T[]> BatchArray<T>(this IEnumerable<T> source, int batchSize)
        {
            // Each batch must be fully built before the caller moves on, since every batch reads
            // from this one shared enumerator.
            using var enumerator = source.GetEnumerator();
            while (enumerator.MoveNext())
            {
                yield return YieldBatchArrayElements(enumerator, batchSize);
            }
        }

        /// <summary>
        /// Create an array structure and fill it with any items in the source enumerator
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="batchSize"></param>
        /// <returns></returns>
        private static T[] YieldBatchArrayElements<T>(IEnumerator<T> source, int batchSize)
        {
            // A batchSize of zero or less throws here once the source has at least one item,
            // because slot 0 is always written.
            var result = new T[batchSize];
            // The caller's MoveNext already advanced onto this item, so it is taken before the
            // loop asks for more.
            result[0] = source.Current;
            var runningIndex = 1;

            for (; runningIndex < batchSize && source.MoveNext(); runningIndex++)
            {
                result[runningIndex] = source.Current;
            }

            // Only the last batch can be short; 7 items in batches of 3 give [3, 3, 1], and only
            // the final array is copied down to length 1.
            return runningIndex == batchSize ? result : result.Take(runningIndex).ToArray();
        }
    }
}
