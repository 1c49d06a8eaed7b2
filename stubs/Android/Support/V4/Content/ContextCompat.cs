// Replacement for the support library's Android.Support.V4.Content.ContextCompat: the drawables that Resources.GetIdentifier names give a blank drawable, other ids throw.
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Support.V4.Content
{
    public class ContextCompat : Java.Lang.Object
    {
        public static Drawable GetDrawable(Context context, int id)
        {
            if (!Resources.IsDrawable(id))
                throw new Resources.NotFoundException(id);
            return new ColorDrawable(Color.Transparent);
        }
    }
}
