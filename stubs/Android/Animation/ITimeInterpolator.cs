// Stand-in for Android's Android.Animation.ITimeInterpolator, so the project builds and runs off Android.
namespace Android.Animation
{
    public interface ITimeInterpolator
    {
    }
}
