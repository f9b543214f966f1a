/*
 * String-keyed dictionary helpers that find keys ignoring case by scanning every entry, compare
 * two dictionaries by content, and merge a batch of pairs. GetValueOrEmpty, ValueIsTrue and HasKey
 * repeat the same case-insensitive search as GetValueOrNull, so none of them depends on the
 * dictionary's own key comparer.
 */
namespace GalraNo.Common.Extensions
{
    public static class DictionaryExtensions
    {
        public static string? GetValueOrNull(this IDictionary<string, string> dictionary, string key)
        {
            // A linear scan, so a lookup costs time in proportion to the entry count, and when
            // keys differ only in case the first one enumerated wins. On no match FirstOrDefault
            // returns the default pair, whose Key is null.
            var kvp = dictionary.FirstOrDefault(c => c.Key.Equals(key, StringComparison.OrdinalIgnoreCase));
            return kvp.Key != null
                ? kvp.Value
                : null;
        }

        public static string GetValueOrEmpty(this IDictionary<string, string> dictionary, string key)
        {
            return dictionary.GetValueOrNull(key) ?? string.Empty;
        }

        public static bool EqualsWith(this IDictionary<string, string> first, IDictionary<string, string> second)
        {
            // The same instance, including two nulls, counts as equal, and a null dictionary is
            // treated as equal to an empty one.
            if (ReferenceEquals(first, second))
            {
                return true;
            }

            if (first == null)
            {
                return second.Count == 0;
            }

            if (second == null)
            {
                return first.Count == 0;
            }

            if (first.Count != second.Count)
            {
                return false;
            }

            foreach (var entry in first)
            {
                // TryGetValue uses second's own comparer, so whether keys match ignoring case
                // depends on how second was built.
                if (!second.TryGetValue(entry.Key, out var value))
                {
                    return false;
                }

                // Values are compared with string.Equals, which is ordinal and case-sensitive.
                if (!value.Equals(entry.Value))
                {
                    return false;
                }
            }

            return true;
        }

        public static bool ValueIsTrue(this IDictionary<string, string> dictionary, string key)
        {
            var kvp = dictionary.FirstOrDefault(c => c.Key.Equals(key, StringComparison.OrdinalIgnoreCase));

            // Only "true" or "yes", in any letter case, give true; a missing key, an empty value
            // or something like "1" give false.
            return !string.IsNullOrEmpty(kvp.Value) && (kvp.Value.Equals("true", StringComparison.OrdinalIgnoreCase) || kvp.Value.Equals("yes", StringComparison.OrdinalIgnoreCase));
        }

        public static bool HasKey(this IDictionary<string, string> dictionary, string key)
        {
            return dictionary.Any(pair => pair.Key.Equals(key, StringComparison.OrdinalIgnoreCase));
        }

        public static void AddOrReplaceRange<TKey, TValue>(
            this IDictionary<TKey, TValue> dictionary,
            IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            if (dictionary == null)
            {
                // A null target throws, but a null items argument is a quiet no-op.
                throw new ArgumentNullException(nameof(dictionary));
            }
            if (items == null)
            {
                return;
            }

            foreach (var item in items)
            {
                // The indexer adds new keys and overwrites existing ones, so when items repeats a
                // key, the last pair wins.
                dictionary[item.Key] = item.Value;
            }
        }
    }
}
