/*
 * Text-related members of the icon-text button, passing colour, font and text through to the inner
 * label.
 */
using Android.Content;
using Android.Views;
using Android.Widget;

namespace WelbeBex.Xplat.UI.Droid
{
    public partial class XIconTextButton : ITextButton
    {
        public Colour TextColour
        {
            get
            {
                return textLabel.TextColour;
            }
            set
            {
                textLabel.TextColour = value;
            }
        }

        public Font Font
        {
            get
            {
                return textLabel.Font;
            }
            set
            {
                textLabel.Font = value;
            }
        }

        public string Text
        {
            get
            {
                return textLabel.Text;
            }
            set
            {
                textLabel.Text = value;
                // Null or whitespace-only text sets the label to Gone so it takes no space, and
                // the rebind updates the layout; colour and font changes don't rebind.
                textLabel.Visibility = string.IsNullOrWhiteSpace(value) ? ViewStates.Gone : ViewStates.Visible;
                BindLayout();
            }
        }
    }
}
