/*
 * Keeps a one-to-one mapping between keys and values in two dictionaries, one per direction, and
 * every add, remove, indexer set and Clear updates both. Keys, Count and enumeration read the
 * forward map, while Values reads the reverse map's keys. A duplicate on either side is rejected
 * by Add or displaced by an indexer set, so neither side ever holds it twice.
 */
using System.Collections;
using System.Collections.Generic;

public class BiDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
{
	private Dictionary<TKey, TValue> dictionary1 = new Dictionary<TKey, TValue>();
	/// <summary>
	/// Reverse map holding the same pairs as dictionary1 with the sides swapped, so both maps
	/// always have the same count.
	/// </summary>
	private Dictionary<TValue, TKey> dictionary2 = new Dictionary<TValue, TKey>();

	IEnumerator IEnumerable.GetEnumerator()
	{
		return dictionary1.GetEnumerator();
	}

	public void Add(TKey key, TValue value)
	{
		// The value is checked before the key is added, so a duplicate on either side throws
		// with both maps unchanged.
		if (dictionary2.ContainsKey(value))
		{
			throw new System.ArgumentException("An item with the same value has already been added.");
		}

		dictionary1.Add(key, value);
		dictionary2.Add(value, key);
	}

	public void Add(TValue value, TKey key)
	{
		this.Add(key, value);
	}

	public bool ContainsKey(TKey key)
	{
		return dictionary1.ContainsKey(key);
	}

	public bool ContainsValue(TValue value)
	{
		return dictionary2.ContainsKey(value);
	}

	public ICollection<TKey> Keys
	{
		get { return dictionary1.Keys; }
	}

	public ICollection<TValue> Values
	{
		get { return dictionary2.Keys; }
	}

	public bool Remove(TKey key)
	{
		bool wasFound = false;

		TValue value;

		// The paired value is read before removal so its entry in the reverse map can be removed
		// too.
		if (dictionary1.TryGetValue(key, out value))
		{
			dictionary1.Remove(key);
			dictionary2.Remove(value);
			wasFound = true;
		}

		return wasFound;
	}

	public bool Remove(TValue value)
	{
		bool wasFound = false;

		TKey key;

		if (dictionary2.TryGetValue(value, out key))
		{
			dictionary1.Remove(key);
			dictionary2.Remove(value);
			wasFound = true;
		}

		return wasFound;
	}

	public bool TryGetValue(TKey key, out TValue value)
	{
		return dictionary1.TryGetValue(key, out value);
	}

	public bool TryGetValue(TValue value, out TKey key)
	{
		return dictionary2.TryGetValue(value, out key);
	}

	public TValue this[TKey key]
	{
		get { return dictionary1[key]; }
		set
		{
			// The key's old pair and the value's old pair are removed first, so both maps stay
			// one to one.
			Remove(key);
			Remove(value);
			// Example: with pairs k1→v1 and k2→v2, setting this[k1] = v2 removes both pairs and
			// then stores k1→v2, so Count drops from 2 to 1.
			dictionary1[key] = value;
			dictionary2[value] = key;
		}
	}

	public TKey this[TValue val]
	{
		get { return dictionary2[val]; }
		set
		{
			Remove(val);
			Remove(value);
			// Same as the key indexer with the roles swapped: val's old pair and value's old pair
			// are removed first, then the new pair is stored in both maps.
			dictionary1[value] = val;
			dictionary2[val] = value;
		}
	}

	public void Clear()
	{
		dictionary1.Clear();
		dictionary2.Clear();
	}

	public int Count
	{
		get
		{
			return dictionary1.Count;
		}
	}

	public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
	{
		return dictionary1.GetEnumerator();
	}
}
