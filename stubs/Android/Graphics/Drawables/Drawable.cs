// Stand-in for Android's Android.Graphics.Drawables.Drawable: bounds and colour filter held, no drawing.
namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public Rect Bounds { get; } = new Rect();

        public virtual ColorFilter ColorFilter { get; set; }

        public virtual void SetBounds(int left, int top, int right, int bottom)
        {
            Bounds.Left = left;
            Bounds.Top = top;
            Bounds.Right = right;
            Bounds.Bottom = bottom;
        }

        public void SetColorFilter(Color color, PorterDuff.Mode mode)
        {
            ColorFilter = new PorterDuffColorFilter(color, mode);
        }

        /// <summary>
        /// Draws nothing here, unlike Android, where each subclass paints the canvas.
        /// </summary>
        public virtual void Draw(Canvas canvas)
        {
        }
    }
}
