// Replacement for Glide's Bumptech.Glide.Glide: the entry point of a load into a view.
using Android.Views;

namespace Bumptech.Glide
{
    public class Glide : Java.Lang.Object
    {
        public static RequestManager With(View view)
        {
            return new RequestManager();
        }
    }
}
