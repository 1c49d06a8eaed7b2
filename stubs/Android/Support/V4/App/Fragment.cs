// Replacement for the support library's Android.Support.V4.App.Fragment: the activity it is attached to.
namespace Android.Support.V4.App
{
    public class Fragment : Java.Lang.Object
    {
        public Android.App.Activity Activity { get; set; }
    }
}
