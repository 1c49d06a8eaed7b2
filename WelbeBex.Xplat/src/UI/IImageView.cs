using System;

namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// A view showing an image, set directly or loaded from a URL.
    /// </summary>
    public interface IImageView : IView
    {
        Image Image { get; set; }
        ImageScaleMode ScaleMode { get; set; }

        void SetImageFromURL(Uri url, ImageViewLoadOptions options);
        void CancelCurrentImageLoad();
    }
}
