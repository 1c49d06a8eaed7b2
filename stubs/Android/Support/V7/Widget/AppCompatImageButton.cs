// Replacement for the support library's Android.Support.V7.Widget.AppCompatImageButton, the Toolbar's navigation button.
using Android.Content;
using Android.Widget;

namespace Android.Support.V7.Widget
{
    public class AppCompatImageButton : ImageView
    {
        public AppCompatImageButton(Context context) : base(context)
        {
        }
    }
}
