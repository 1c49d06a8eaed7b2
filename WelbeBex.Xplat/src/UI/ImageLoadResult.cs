using System;

namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// The outcome of an image load: the image and where it came from, or the error.
    /// </summary>
    public class ImageLoadResult
    {
        public ImageLoadResult(Uri url)
        {
            Url = url;
        }

        public Uri Url { get; }
        public Image Image { get; set; }
        public Exception Error { get; set; }
        public ImageCacheSource CacheSource { get; set; }
    }
}
