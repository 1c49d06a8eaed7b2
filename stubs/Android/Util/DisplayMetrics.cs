// Stand-in for Android's Android.Util.DisplayMetrics: a settable density, so the project builds and runs off Android.
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 1;
    }
}
