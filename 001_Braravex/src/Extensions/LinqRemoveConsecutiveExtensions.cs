/*
 * Drops items that equal the item just before them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Braravex.Extensions
{
    public static class LinqRemoveConsecutiveExtensions
    {
        public static IEnumerable<T> NonConsecutive<T>(this IEnumerable<T> input)
        {
            if (input == null)
                throw new ArgumentNullException("input");
            // The split into two methods makes the null check throw at call time; inside an
            // iterator it would wait until enumeration.
            return NonConsecutiveImpl(input);
        }

        private static IEnumerable<T> NonConsecutiveImpl<T>(this IEnumerable<T> input)
        {
            bool isFirst = true;
            T last = default(T);

            foreach (var item in input)
            {
                // Compares each item only with the last item kept, so [1,1,2,1] gives [1,2,1].
                // object.Equals also handles null items.
                if (isFirst || !object.Equals(item, last))
                {
                    yield return item;
                    last = item;
                    isFirst = false;
                }
            }
        }
    }
}
