/*
 * Formats dictionaries as single strings. Each pair becomes key, separator, value, and the pairs
 * are joined with the sequence separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Braravex.Extensions
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Pairs appear in the dictionary's enumeration order. For example, {a:1, b:2} with "=" and
        /// ";" gives "a=1;b=2". A null source throws ArgumentException instead of an empty result.
        /// </summary>
        public static string ToString<TKey, TValue>(this Dictionary<TKey, TValue> source, string keyValueSeparator, string sequenceSeparator)
        {
            if (source == null)
                throw new ArgumentException("Parameter source can not be null.");

            var entries = source.Select(x => string.Format("{0}{1}{2}", x.Key.ToString(), keyValueSeparator, x.Value.ToString())).ToArray();
            return string.Join(sequenceSeparator, entries);
        }

        /// <summary>
        /// Applies the same pair format and the same null check to a BiDictionary, reading each
        /// enumerated item's Key and Value.
        /// </summary>
        public static string ToString<TKey, TValue>(this BiDictionary<TKey, TValue> source, string keyValueSeparator, string sequenceSeparator)
        {
            if (source == null)
                throw new ArgumentException("Parameter source can not be null.");

            var entries = source.Select(x => string.Format("{0}{1}{2}", x.Key.ToString(), keyValueSeparator, x.Value.ToString())).ToArray();
            return string.Join(sequenceSeparator, entries);
        }
    }
}
