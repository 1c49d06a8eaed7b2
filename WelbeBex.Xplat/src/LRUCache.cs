/*
 * Least-recently-used cache that keeps its entries in an OrderedDictionary subclass whose first
 * entry is the eldest. Get, Put and Remove change entries, the running size and the counters under
 * one lock, then call the overridable EntryRemoved hook outside it. Put, Resize and the create
 * path of Get end with TrimToSize, which evicts from the front until size fits maxSize. By default
 * each entry weighs 1 and a miss returns null.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WelbeBex.Xplat
{
	/// <summary>
	/// An internal cache that uses a LRU cache.
	/// </summary>
	public class LRUCache<TKey, TValue>
		where TValue : class
	{
		/// <summary>
		/// Sum of SafeSizeOf over stored entries; with the default SizeOf it equals the entry
		/// count.
		/// </summary>
		private int size;
		private int maxSize;

		private int putCount;
		private int createCount;
		private int evictionCount;
		private int hitCount;
		private int missCount;

		/// <summary>
		/// Order is by last use. A write or a hit in Get moves the key to the end, and eviction
		/// takes the front entry first.
		/// </summary>
		private readonly LRUDictionary<TKey, TValue> dictionary = new LRUDictionary<TKey, TValue>();
		private readonly object locker = new object();

		public LRUCache(int maxSize)
		{
			if (maxSize <= 0)
			{
				throw new ArgumentOutOfRangeException(nameof(maxSize), "maxSize <= 0");
			}

			this.maxSize = maxSize;
		}

		public void Resize(int maxSize)
		{
			if (maxSize <= 0)
			{
				throw new ArgumentOutOfRangeException(nameof(maxSize), "maxSize <= 0");
			}

			lock (locker)
			{
				this.maxSize = maxSize;
			}

			TrimToSize(maxSize);
		}

		public TValue Get(TKey key)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key));

			lock (locker)
			{
				TValue value;
				// A hit is removed and re-added so it moves to the end, even when the stored
				// reference is unchanged.
				if (dictionary.TryGetValue(key, out value))
				{
					hitCount++;
					dictionary.Remove(key);
					dictionary[key] = value;
					return value;
				}

				missCount++;
			}

			// Create runs outside the lock, so another thread may store the same key meanwhile.
			var created = Create(key);
			if (created == null)
				return null;

			TValue existingValue;

			lock (locker)
			{
				createCount++;

				// If a value appeared for the key while Create ran, that value stays cached and is
				// returned, the created one goes to EntryRemoved as the old value, and size is
				// unchanged.
				dictionary.TryGetValue(key, out existingValue);

				dictionary[key] = created;

				if (existingValue != null)
				{
					dictionary[key] = existingValue;
				}
				else
				{
					size += SafeSizeOf(key, created);
				}
			}

			if (existingValue != null)
			{
				EntryRemoved(false, key, created, existingValue);

				return existingValue;
			}

			TrimToSize(maxSize);

			return created;
		}

		public TValue Put(TKey key, TValue value)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key));
			if (value == null)
				throw new ArgumentNullException(nameof(value));

			TValue previous;

			lock (locker)
			{
				putCount++;
				// Size is raised by the new entry, then lowered by any replaced one. Storing the
				// same reference again does not move the key.
				size += SafeSizeOf(key, value);

				dictionary.TryGetValue(key, out previous);
				dictionary[key] = value;

				if (previous != null)
				{
					size -= SafeSizeOf(key, previous);
				}
			}

			if (previous != null)
			{
				EntryRemoved(false, key, previous, value);
			}

			TrimToSize(maxSize);

			return previous;
		}

		public void TrimToSize(int maxSize)
		{
			while (true)
			{
				TKey key;
				TValue value;

				lock (locker)
				{
					// Both states mean SizeOf gave an entry a different weight on removal than on
					// insertion.
					if (size < 0 || (dictionary.Count == 0 && size != 0))
					{
						throw new InvalidProgramException(GetType().Name + ".SizeOf() is reporting inconsistent results!");
					}

					if (size <= maxSize)
					{
						break;
					}

					// Front entry, the least recently used; null only when empty.
					var toRemove = dictionary.Eldest;
					if (toRemove == null)
					{
						break;
					}

					key = toRemove.Value.Key;
					value = toRemove.Value.Value;

					dictionary.Remove(key);
					size -= SafeSizeOf(key, value);
					evictionCount++;
				}

				// Called outside the lock with evicted true and newValue null. Example: maxSize 2
				// holding a then b, Put c raises size to 3, so a is evicted and the loop stops at
				// 2.
				EntryRemoved(true, key, value, null);
			}
		}

		public TValue Remove(TKey key)
		{
			if (key == null)
				throw new ArgumentNullException(nameof(key));

			TValue previous;
			lock (locker)
			{
				dictionary.TryGetValue(key, out previous);

				if (previous != null)
				{
					dictionary.Remove(key);
					size -= SafeSizeOf(key, previous);
				}
			}

			if (previous != null)
			{
				EntryRemoved(false, key, previous, null);
			}

			return previous;
		}

		/// <summary>
		/// Hook run outside the lock after an entry is evicted, replaced or removed; evicted is
		/// true only for TrimToSize evictions.
		/// </summary>
		protected virtual void EntryRemoved(bool evicted, TKey key, TValue oldValue, TValue newValue)
		{
		}

		protected virtual TValue Create(TKey key)
		{
			return null;
		}

		private int SafeSizeOf(TKey key, TValue value)
		{
			var result = SizeOf(key, value);
			if (result < 0)
			{
				throw new InvalidProgramException("Negative size: " + key + "=" + value);
			}

			return result;
		}

		/// <summary>
		/// Weight of one entry in the units of maxSize; must not be negative and must stay the same
		/// for an entry.
		/// </summary>
		protected virtual int SizeOf(TKey key, TValue value)
		{
			return 1;
		}

		public void EvictAll()
		{
			// A limit of -1 can never be met, so every entry is evicted and the loop stops when
			// Eldest is null.
			TrimToSize(-1);
		}

		public IDictionary<TKey, TValue> Snapshot()
		{
			lock (locker)
			{
				return new LRUDictionary<TKey, TValue>(dictionary);
			}
		}

		public override string ToString()
		{
			lock (locker)
			{
				return string.Format("[LRUCache: Size={0}, MaxSize={1}, HitCount={2}, MissCount={3}, CreateCount={4}, PutCount={5}, EvictionCount={6}]"
					, size, maxSize, hitCount, missCount, createCount, putCount, evictionCount);
			}
		}

		public ICollection<TKey> Keys
		{
			get
			{
				lock (locker)
				{
					return dictionary.Keys;
				}
			}
		}

		public ICollection<TValue> Values
		{
			get
			{
				lock (locker)
				{
					return dictionary.Values;
				}
			}
		}

		public int Size
		{
			get
			{
				lock (locker)
				{
					return size;
				}
			}
		}

		public int MaxSize
		{
			get
			{
				lock (locker)
				{
					return maxSize;
				}
			}
		}

		public int HitCount
		{
			get
			{
				lock (locker)
				{
					return hitCount;
				}
			}
		}

		public int MissCount
		{
			get
			{
				lock (locker)
				{
					return missCount;
				}
			}
		}

		public int CreateCount
		{
			get
			{
				lock (locker)
				{
					return createCount;
				}
			}
		}

		public int PutCount
		{
			get
			{
				lock (locker)
				{
					return putCount;
				}
			}
		}

		public int EvictionCount
		{
			get
			{
				lock (locker)
				{
					return evictionCount;
				}
			}
		}

		private class LRUDictionary<K, V> : OrderedDictionary<K, V>
			where V : class
		{
			private readonly object locker = new object();

			public LRUDictionary()
			{
			}

			public LRUDictionary(IDictionary<K, V> dict)
				: base(dict)
			{
			}

			public KeyValuePair<K, V>? Eldest
			{
				get
				{
					lock (locker)
					{
						var e = GetEnumerator();
						if (e.MoveNext())
						{
							return e.Current;
						}

						return null;
					}
				}
			}
		}
	}
}
