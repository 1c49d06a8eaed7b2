// Stand-in for Android's Android.App.Fragment: the activity it is attached to, so the project builds and runs off Android.
namespace Android.App
{
    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; set; }
    }
}
