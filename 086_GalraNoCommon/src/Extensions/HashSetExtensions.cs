/*
 * Adds or removes each item of a sequence one by one; HashSet silently skips duplicates and absent
 * items.
 */
namespace GalraNo.Common.Extensions
{
    public static class HashSetExtensions
    {
        public static void AddRange<T>(this HashSet<T> hashSet, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                hashSet.Add(item);
            }
        }

        public static void RemoveRange<T>(this HashSet<T> hashSet, IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                hashSet.Remove(item);
            }
        }
    }
}
