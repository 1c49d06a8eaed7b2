/*
 * An indeterminate Android ProgressBar exposed as an ISpinner. Its colour is kept in a field and
 * pushed to the native tint, while hiding, size and background map onto the view's own members.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace WelbeBex.Xplat.UI.Droid
{
    /// <summary>
    /// An indeterminate progress bar, spinning while shown.
    /// </summary>
    public class XSpinner : ProgressBar, ISpinner
    {
        /// <summary>
        /// The last colour set; the getter returns this rather than reading the tint list back.
        /// </summary>
        private Colour colour;

        public XSpinner(Context context) : base(context)
        {
            // Set at construction, so the bar animates with no progress value instead of showing a
            // fixed fraction.
            Indeterminate = true;
        }

        public Colour Colour
        {
            get => colour;
            set
            {
                colour = value;
                // The same colour is used for every state of the indeterminate drawable.
                IndeterminateTintList = ColorStateList.ValueOf(value);
            }
        }

        public bool IsHidden
        {
            get => Visibility != ViewStates.Visible;
            // Gone hides the spinner and also frees its layout space.
            set => Visibility = value ? ViewStates.Gone : ViewStates.Visible;
        }

        public float WidthFloat => Width;
        public float HeightFloat => Height;

        public Colour BackgroundColour
        {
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
