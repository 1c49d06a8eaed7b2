using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.Net.Http;
using System.Threading;
using Android.Graphics;

namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// Caches <see cref="Image"/> objects in memory, up to a maximum size in bytes.
    /// </summary>
    public sealed class ImageMemoryCache : LRUCache<string, Image>
    {
        /// <summary>
        /// Shared cache sized at 8 MiB, which holds 8,388,608 / 4 = 2,097,152 pixels, about a
        /// 1448x1448 image.
        /// </summary>
        static readonly ImageMemoryCache defaultCache = new ImageMemoryCache(8 * 1024 * 1024);
        
        public ImageMemoryCache(int maxSizeBytes) : base(maxSizeBytes)
        {
        }

        /// <summary>
        /// Gets the default source for caching images in memory.
        /// </summary>
        /// <value>The default image cache.</value>
        public static ImageMemoryCache DefaultCache => defaultCache;

        protected override int SizeOf(string key, Image value)
        {
            // Assumes that each pixel contains a 32-bit RBGA value.
            Bitmap bitmap = value;
            return bitmap.Width * bitmap.Height * 4;
        }
    }

    public class ImageLoadOptions
    {
        /// <summary>
        /// Null means the load cannot be cancelled.
        /// </summary>
        public CancellationToken? CancellationToken { get; set; }
        public Action<object> PreRequestAction { get; set; }
        /// <summary>
        /// Created empty and never replaced; callers add headers to it.
        /// </summary>
        public IDictionary<string, string> RequestHeaders { get; } = new Dictionary<string, string>();
    }
}
