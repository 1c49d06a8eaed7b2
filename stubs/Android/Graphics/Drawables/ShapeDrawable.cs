// Stand-in for Android's Android.Graphics.Drawables.ShapeDrawable: a shape and its paint, so the project builds and runs off Android.
using Android.Graphics.Drawables.Shapes;

namespace Android.Graphics.Drawables
{
    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable(Shape s)
        {
            Shape = s;
        }

        public Shape Shape { get; set; }

        public Paint Paint { get; } = new Paint();
    }
}
