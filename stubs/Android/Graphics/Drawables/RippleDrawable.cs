// Stand-in for Android's Android.Graphics.Drawables.RippleDrawable: content and mask held as layers, no ripple drawn.
using Android.Content.Res;

namespace Android.Graphics.Drawables
{
    public class RippleDrawable : LayerDrawable
    {
        public RippleDrawable(ColorStateList color, Drawable content, Drawable mask) : base(new[] { content, mask })
        {
        }
    }
}
