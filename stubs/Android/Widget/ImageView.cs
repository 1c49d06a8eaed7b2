// Stand-in for Android's Android.Widget.ImageView: holds its drawable and scale type, so the project builds and runs off Android.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        public enum ScaleType
        {
            Center,
            CenterCrop,
            CenterInside,
            FitXy
        }

        /// <summary>
        /// Starts as Center, the enum's first value; Android's default is FitCenter, which this
        /// enum lacks.
        /// </summary>
        private ScaleType scaleType;

        public ImageView(Context context) : base(context)
        {
        }

        public virtual Drawable Drawable { get; private set; }

        public virtual void SetImageBitmap(Bitmap bm)
        {
            SetImageDrawable(new BitmapDrawable(Context.Resources, bm));
        }

        public virtual void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
        }

        public virtual ScaleType GetScaleType()
        {
            return scaleType;
        }

        public virtual void SetScaleType(ScaleType scaleType)
        {
            this.scaleType = scaleType;
        }
    }
}
