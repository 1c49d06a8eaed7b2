using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace WelbeBex.Xplat.UI.Droid
{
    /// <summary>
    /// A ripple in the highlight colour over the content, kept inside the content's rounded shape.
    /// </summary>
    public class MaskedRippleDrawable : RippleDrawable
    {
        public MaskedRippleDrawable(Colour backgroundColour, Colour highlightColour)
            : this((ColorDrawable)backgroundColour, highlightColour, 0)
        {
        }

        public MaskedRippleDrawable(Drawable content, Colour highlightColour, float cornerRadius)
            : base(ColorStateList.ValueOf(highlightColour), content, Mask(cornerRadius))
        {
        }

        static Drawable Mask(float cornerRadius)
        {
            var mask = new GradientDrawable();
            mask.SetColor(Color.White);
            mask.SetCornerRadius(cornerRadius);
            return mask;
        }
    }
}
