// Replacement for the support library's Android.Support.V4.Content.ContextCompat: resources give a blank drawable.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static Drawable GetDrawable(Context context, int id)
        {
            return new ColorDrawable(Color.Transparent);
        }
    }
}
