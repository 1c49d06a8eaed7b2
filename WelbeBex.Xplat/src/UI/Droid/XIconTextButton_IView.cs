/*
 * View-level members of the icon-text button: hidden state is read and set on the frame itself,
 * size and background come from the inner fill button, and the IView width and height are the
 * frame's own Android values.
 */
using Android.Content;
using Android.Views;
using Android.Widget;

namespace WelbeBex.Xplat.UI.Droid
{
    public partial class XIconTextButton : IView
    {
        public bool IsHidden
        {
            get
            {
                // Both Invisible and Gone count as hidden, but setting true always uses Invisible,
                // which keeps the button's space in the layout.
                return (Visibility != ViewStates.Visible);
            }
            set
            {
                Visibility = (value ? ViewStates.Invisible : ViewStates.Visible);
            }
        }

        public float WidthFloat
        {
            get
            {
                return fillButton.WidthFloat;
            }
        }

        public float HeightFloat
        {
            get
            {
                return fillButton.HeightFloat;
            }
        }

        public Colour BackgroundColour
        {
            get
            {
                return fillButton.BackgroundColour;
            }
            set
            {
                fillButton.BackgroundColour = value;
            }
        }

        /// <summary>
        /// Empty virtual hook; subclasses can override it to apply their own default settings.
        /// </summary>
        public virtual void ConfigureDefaults()
        {
        }

        /// <summary>
        /// Explicit implementations expose the frame's own Android pixel size, unlike WidthFloat
        /// and HeightFloat, which come from fillButton.
        /// </summary>
        int IView.Width
        {
            get
            {
                return base.Width;
            }
        }

        int IView.Height
        {
            get
            {
                return base.Height;
            }
        }
    }
}
