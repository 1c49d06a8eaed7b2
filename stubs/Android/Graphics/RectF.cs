// Stand-in for Android's Android.Graphics.RectF, named by a shape's constructor, so the project builds and runs off Android.
namespace Android.Graphics
{
    public sealed class RectF : Java.Lang.Object
    {
    }
}
