// Stand-in for Android's Android.Graphics.Bitmap: a size and density without pixels, so the project builds and runs off Android.
namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        public enum Config
        {
            Argb8888
        }

        private Bitmap(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        public int Density { get; set; } = 160;

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            return new Bitmap(width, height);
        }
    }
}
