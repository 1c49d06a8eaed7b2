using System;

namespace WelbeBex.Xplat.UI
{
    public class ImageViewLoadOptions : ImageLoadOptions
    {
        /// <summary>
        /// Shown from the start of the load until the image arrives.
        /// </summary>
        public Image PlaceholderImage { get; set; }
        /// <summary>
        /// Runs on the main thread when the load ends.
        /// </summary>
        public Action<ImageLoadResult> CompletionHandler { get; set; }
        /// <summary>
        /// The cache sources whose images cross-fade in; none by default.
        /// </summary>
        public ImageCacheSource AnimateTransitionFromCacheSource { get; set; }
        public TimeSpan TransitionDuration { get; set; }
    }
}
