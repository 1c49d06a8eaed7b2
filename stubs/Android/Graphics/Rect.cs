// Stand-in for Android's Android.Graphics.Rect, so the project builds and runs off Android.
namespace Android.Graphics
{
    public sealed class Rect : Java.Lang.Object
    {
        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }
    }
}
