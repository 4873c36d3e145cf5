/*
 * Takes a sequence's final count items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Braravex.Extensions
{
    public static class LinqExtensions
    {
        public static IEnumerable<T> TakeLast<T>(this IEnumerable<T> source, int count)
        {
            // Enumerates the source twice: once to count it and once to skip. For example, 5 items
            // with count 2 skips 3. A count larger than the length skips 0.
            return source.Skip(Math.Max(0, source.Count() - count));
        }
    }
}
