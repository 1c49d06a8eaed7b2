// Stand-in for Android's Android.Graphics.Canvas: draws nothing, so the project builds and runs off Android.
namespace Android.Graphics
{
    public class Canvas : Java.Lang.Object
    {
        public Canvas(Bitmap bitmap)
        {
        }

        public virtual void DrawBitmap(Bitmap bitmap, float left, float top, Paint paint)
        {
        }
    }
}
