/*
 * Sequence helpers: one wraps each item with flags marking the first and last positions, and one
 * joins the items' text with a separator.
 */
using System.Collections.Generic;

namespace Braravex.Extensions {

	public static class IEnumerableExtensions {
		public class MetaEnumerableItem<T> {
			public T Value { get; set; }
			public bool IsLast { get; set; }
			public bool IsFirst { get; set; }
		}

		public static IEnumerable<MetaEnumerableItem<T>> GetLastEnumerable<T>(this IEnumerable<T> enumerable) {
			bool isFirst = true;
			using (IEnumerator<T> enumerator = enumerable.GetEnumerator()) {
				if (enumerator.MoveNext()) {
					bool isLast;
					do {
						T current = enumerator.Current;
						// Looks one item ahead, because the only way to know the current item is
						// last is to try to move past it. For [a,b,c], a is marked first and c is
						// marked last. A single item is both first and last, and an empty sequence
						// yields nothing.
						isLast = !enumerator.MoveNext();
						yield return new MetaEnumerableItem<T>
						{
							Value = current,
							IsLast = isLast,
							IsFirst = isFirst
						};
						isFirst = false;
					} while (!isLast);
				}
			}
		}

		/// <summary>
		/// The items' ToString joined by the separator, e.g. [1, 2, 3] with "," gives "1,2,3".
		/// </summary>
		public static string ToString<T>(this IEnumerable<T> enumerable, string separator) {
			var items = new List<string>();
			foreach (var item in enumerable) {
				// Null items are written as the text "null" instead of throwing.
				items.Add(item == null ? "null" : item.ToString());
			}
			return string.Join(separator, items.ToArray());
		}
	}
}
