/*
 * A native frame layout behind IContainerView: hiding maps to Gone, and the background colour is
 * read from and written as a ColorDrawable. The float and IView sizes are the laid-out Width and
 * Height.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace WelbeBex.Xplat.UI.Droid
{
    /// <summary>
    /// A frame that holds other views; the base of list rows and section headers.
    /// </summary>
    public class XContainerView : FrameLayout, IContainerView
    {
        public XContainerView(Context context) : base(context)
        {
        }

        public bool IsHidden
        {
            // Invisible also reads as hidden, though the setter writes only Gone or Visible.
            get => Visibility != ViewStates.Visible;
            set => Visibility = value ? ViewStates.Gone : ViewStates.Visible;
        }

        public float WidthFloat => Width;
        public float HeightFloat => Height;

        public Colour BackgroundColour
        {
            // No background, or any that is not a ColorDrawable such as a ripple, reads as
            // Transparent.
            get => (Background as ColorDrawable) ?? Colour.Transparent;
            set => Background = value;
        }

        public virtual void ConfigureDefaults()
        {
        }

        int IView.Width => Width;
        int IView.Height => Height;
    }
}
