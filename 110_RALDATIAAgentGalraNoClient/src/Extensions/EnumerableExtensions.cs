/*
 * Adds a helper that aggregates timestamped value tuples and yields null for an empty sequence
 * instead of calling the aggregate.
 */
namespace RALDATIA.Agent.GalraNoClient.Extensions

{
    public static class EnumerableExtensions

    {
        public static TResult? AggregateIfNotEmpty<TResult>(this IEnumerable<Tuple<DateTime, TResult>> items, Func<IEnumerable<Tuple<DateTime, TResult>>, TResult?>? aggregate)

            where TResult : struct

        {
            // The result is null when items is empty or aggregate is null; otherwise it is
            // whatever the aggregate returns, which may itself be null.
            return !items.Any() ? default(TResult?) : (aggregate != null ? aggregate(items) : default(TResult?)) ?? default;
        }
    }
}
