/*
 * Insertion-ordered IDictionary backed by a KeyedCollection of key-value pairs; most members run
 * under one lock object. Writing a key with a new value removes and re-appends it, so the key
 * moves to the end, and enumeration, Keys and Values follow that order from oldest to newest
 * write.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace WelbeBex.Xplat
{
	/// <summary>
	/// An ordered dictionary.
	/// </summary>
	public class OrderedDictionary<TKey, TValue> : IDictionary<TKey, TValue>
		where TValue : class
	{
		private readonly BackingDictionary<TKey, TValue> dictionary = new BackingDictionary<TKey, TValue>();
		private readonly object locker = new object();

		public OrderedDictionary()
		{
		}

		/// <summary>
		/// Re-adds each source pair through the indexer, so the source's enumeration order becomes
		/// this one's order.
		/// </summary>
		public OrderedDictionary(IDictionary<TKey, TValue> dictionary)
		{
			this.dictionary = new BackingDictionary<TKey, TValue>();

			locker = new object();

			foreach (var item in dictionary)
				this[item.Key] = item.Value;
		}

		public TValue this[TKey key]
		{
			get
			{
				lock (locker)
				{
					// The KeyedCollection indexer throws KeyNotFoundException for a missing key.
					return dictionary[key].Value;
				}
			}
			set
			{
				lock (locker)
				{
					TValue oldValue;
					// TryGetValue takes the same lock again, which is allowed because this thread
					// already holds it.
					if (TryGetValue(key, out oldValue))
					{
						// Assigning the same reference again returns early, so the key keeps its
						// place.
						if (ReferenceEquals(value, oldValue))
							return;

						dictionary.Remove(key);
					}
					dictionary.Add(new KeyValuePair<TKey, TValue>(key, value));
				}
			}
		}

		public int Count
		{
			get
			{
				lock (locker)
				{
					return dictionary.Count;
				}
			}
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public ICollection<TKey> Keys
		{
			get
			{
				lock (locker)
				{
					var k = new List<TKey>();

					foreach (var item in dictionary)
						k.Add(item.Key);

					return k;
				}
			}
		}

		public ICollection<TValue> Values
		{
			get
			{
				lock (locker)
				{
					var v = new List<TValue>();

					foreach (var item in dictionary)
						v.Add(item.Value);

					return v;
				}
			}
		}

		public void Add(TKey key, TValue value)
		{
			Add(new KeyValuePair<TKey, TValue>(key, value));
		}

		public void Add(KeyValuePair<TKey, TValue> item)
		{
			lock (locker)
			{
				// Unlike Dictionary.Add, an existing key is replaced and moved to the end instead
				// of throwing.
				dictionary.Remove(item.Key);
				dictionary.Add(item);
			}
		}

		public bool Remove(TKey key)
		{
			lock (locker)
			{
				return dictionary.Remove(key);
			}
		}

		public void Clear()
		{
			lock (locker)
			{
				dictionary.Clear();
			}
		}

		public bool Contains(KeyValuePair<TKey, TValue> item)
		{
			// Matches on key only; the value is not compared.
			return ContainsKey(item.Key);
		}

		public bool ContainsKey(TKey key)
		{
			lock (locker)
			{
				return dictionary.Contains(key);
			}
		}

		public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
		{
			lock (locker)
			{
				dictionary.CopyTo(array, arrayIndex);
			}
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			return dictionary.GetEnumerator();
		}

		public bool Remove(KeyValuePair<TKey, TValue> item)
		{
			return this.Remove(item.Key);
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			lock (locker)
			{
				if (dictionary.Contains(key))
				{
					value = dictionary[key].Value;
					return true;
				}

				// A missing key gives null, which TValue allows because it is a class.
				value = null;
				return false;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return dictionary.GetEnumerator();
		}

		/// <summary>
		/// KeyedCollection indexes pairs by their own Key, giving keyed lookup and list order in
		/// one store.
		/// </summary>
		private class BackingDictionary<TKey2, TValue2> : KeyedCollection<TKey2, KeyValuePair<TKey2, TValue2>>
			where TValue2 : class
		{
			protected override TKey2 GetKeyForItem(KeyValuePair<TKey2, TValue2> item)
			{
				return item.Key;
			}
		}
	}
}
