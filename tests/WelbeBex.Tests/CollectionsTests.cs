/*
 * Checks the eviction, sizing and miss handling of LRUCache through a subclass whose entry size is
 * the value's length, that fills misses only for keys starting with "new" and that records the
 * keys it evicts. It also checks how OrderedDictionary reorders keys when values are replaced, and
 * that HTTPHeaderCollection matches header names in any letter case.
 */
using System;
using System.Collections.Generic;
using WelbeBex.Xplat;
using WelbeBex.Xplat.HTTP;
using Xunit;

namespace WelbeBex.Tests
{
    public class CollectionsTests
    {
        private class LengthCache : LRUCache<string, string>
        {
            public readonly List<string> Evicted = new List<string>();

            public LengthCache(int maxSize) : base(maxSize) { }

            protected override int SizeOf(string key, string value) => value.Length;

            /// <summary>
            /// A null result means a miss leaves the cache unchanged.
            /// </summary>
            protected override string Create(string key) => key.StartsWith("new") ? key + "!" : null;

            protected override void EntryRemoved(bool evicted, string key, string oldValue, string newValue)
            {
                // Only calls flagged as evictions are recorded, so other removals leave Evicted
                // unchanged.
                if (evicted)
                    Evicted.Add(key);
            }
        }

        [Fact]
        public void CacheEvictsTheLeastRecentlyUsedFirst()
        {
            var cache = new LengthCache(3);
            cache.Put("a", "1");
            cache.Put("b", "1");
            cache.Put("c", "1");
            cache.Put("b", "2");
            cache.Get("c");
            // Order after each step: a,b,c; putting b moves it last: a,c,b; reading c: a,b,c; d
            // makes the size 4 over the limit of 3, so a goes; e then pushes out b.
            cache.Put("d", "1");
            cache.Put("e", "1");

            Assert.Equal(new[] { "a", "b" }, cache.Evicted);
            Assert.Equal(new[] { "c", "d", "e" }, cache.Keys);
        }

        [Fact]
        public void CacheSizeIsTheSumOfSizeOf()
        {
            var cache = new LengthCache(4);

            Assert.Null(cache.Put("a", "xx"));
            // Put returns the value it replaced, and the size counts only the new value, so it is
            // 3 rather than 5.
            Assert.Equal("xx", cache.Put("a", "xxx"));
            Assert.Equal(3, cache.Size);
            // "big" alone has size 5, over the limit of 4, so after insertion the size is 8 and
            // trimming evicts a and then big itself, leaving size 0.
            cache.Put("big", "xxxxx");
            Assert.Equal(0, cache.Size);
            Assert.Equal(new[] { "a", "big" }, cache.Evicted);
        }

        [Fact]
        public void CacheCreatesOnMissOnlyWhenCreateGivesAValue()
        {
            var cache = new LengthCache(10);

            // The first Get is a miss that Create fills with "new1!" of size 5. "other" is a
            // second miss with nothing created. The repeated Get is the only hit.
            Assert.Equal("new1!", cache.Get("new1"));
            Assert.Null(cache.Get("other"));
            Assert.Equal("new1!", cache.Get("new1"));
            Assert.Equal(new[] { "new1" }, cache.Keys);
            Assert.Equal(5, cache.Size);
            Assert.Equal(1, cache.CreateCount);
            Assert.Equal(2, cache.MissCount);
            Assert.Equal(1, cache.HitCount);
        }

        [Fact]
        public void CacheResizeTrimsAndRefusesZero()
        {
            var cache = new LengthCache(3);
            cache.Put("a", "1");
            cache.Put("b", "1");
            cache.Put("c", "1");

            // Shrinking trims from the least recently used end, so a and b go and c stays.
            cache.Resize(1);

            Assert.Equal(new[] { "c" }, cache.Keys);
            Assert.Equal(1, cache.MaxSize);
            Assert.Throws<ArgumentOutOfRangeException>(() => cache.Resize(0));
        }

        [Fact]
        public void OrderedDictionaryMovesAReplacedKeyToTheEnd()
        {
            var one = "1";
            var dictionary = new Xplat.OrderedDictionary<string, string>();
            dictionary["a"] = one;
            dictionary["b"] = "2";
            dictionary["c"] = "3";

            // Assigning the value a key already holds leaves its position alone, while a different
            // value moves the key to the end.
            dictionary["a"] = one;
            Assert.Equal(new[] { "a", "b", "c" }, dictionary.Keys);
            dictionary["a"] = "other";
            Assert.Equal(new[] { "b", "c", "a" }, dictionary.Keys);
            // Add on an existing key replaces the value and moves the key to the end instead of
            // throwing.
            dictionary.Add("b", "4");
            Assert.Equal(new[] { "c", "a", "b" }, dictionary.Keys);
            Assert.Equal(new[] { "3", "other", "4" }, dictionary.Values);
        }

        [Fact]
        public void HeaderNamesMatchInAnyLetterCase()
        {
            var headers = new HTTPHeaderCollection();
            headers["Content-Type"] = "text/plain";
            headers.Put("content-type", "application/json");

            Assert.Equal(1, headers.Count);
            Assert.Equal("application/json", headers["CONTENT-TYPE"]);
            Assert.True(headers.Contains("Content-type"));
            Assert.Null(headers["Accept"]);
            // Through IDictionary, Add throws for a name that is already present in another letter
            // case.
            Assert.Throws<ArgumentException>(() => ((IDictionary<string, string>)headers).Add("CONTENT-TYPE", "x"));
            // Header values may not be null.
            Assert.Throws<ArgumentNullException>(() => headers["Accept"] = null);
            headers.Remove("CONTENT-type");
            Assert.True(headers.IsEmpty);
        }
    }
}
