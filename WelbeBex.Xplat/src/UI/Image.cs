using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// An image over an Android bitmap, measured in points.
    /// </summary>
    public class Image
    {
        private readonly Bitmap bitmap;

        private Image(Bitmap bitmap)
        {
            this.bitmap = bitmap;
        }

        /// <summary>
        /// The bitmap's pixels scaled by its density against 160; for example 96 px at 320 gives 48.
        /// </summary>
        public int Width => this.bitmap.Width * 160 / this.bitmap.Density;

        public int Height => this.bitmap.Height * 160 / this.bitmap.Density;

        /// <summary>
        /// A new image: this one drawn in the given colour wherever it is not transparent.
        /// </summary>
        public Image TintedImage(Colour colour)
        {
            var tinted = Bitmap.CreateBitmap(this.bitmap.Width, this.bitmap.Height, Bitmap.Config.Argb8888);
            tinted.Density = this.bitmap.Density;
            var paint = new Paint();
            paint.SetColorFilter(new PorterDuffColorFilter(colour, PorterDuff.Mode.SrcIn));
            new Canvas(tinted).DrawBitmap(this.bitmap, 0, 0, paint);
            return tinted;
        }

        public static implicit operator Image(Bitmap bitmap) => bitmap == null ? null : new Image(bitmap);

        public static implicit operator Bitmap(Image image) => image?.bitmap;

        public static implicit operator BitmapDrawable(Image image) => image == null ? null : new BitmapDrawable(Application.Context.Resources, image.bitmap);
    }
}
