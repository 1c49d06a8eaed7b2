// Stand-in for Android's Android.Views.Animations.AccelerateInterpolator, so the project builds and runs off Android.
using Android.Animation;

namespace Android.Views.Animations
{
    public class AccelerateInterpolator : Java.Lang.Object, ITimeInterpolator
    {
    }
}
