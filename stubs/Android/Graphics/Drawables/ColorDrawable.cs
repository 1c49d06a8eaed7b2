// Stand-in for Android's Android.Graphics.Drawables.ColorDrawable, so the project builds and runs off Android.
namespace Android.Graphics.Drawables
{
    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public virtual Color Color { get; set; }
    }
}
