// Stand-in for Android's Android.Graphics.Drawables.GradientDrawable: fill colour and corner radius held, so the project builds and runs off Android.
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
    public class GradientDrawable : Drawable
    {
        public ColorStateList Color { get; private set; }

        public float CornerRadius { get; private set; }

        public virtual void SetColor(int argb)
        {
            Color = ColorStateList.ValueOf(new Graphics.Color(argb));
        }

        public virtual void SetCornerRadius(float radius)
        {
            CornerRadius = radius;
        }

        public virtual void SetStroke(int width, Graphics.Color color)
        {
        }
    }
}
