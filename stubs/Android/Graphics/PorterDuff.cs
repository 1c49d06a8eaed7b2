// Stand-in for Android's Android.Graphics.PorterDuff modes, so the project builds and runs off Android.
namespace Android.Graphics
{
    public sealed class PorterDuff : Java.Lang.Object
    {
        public enum Mode
        {
            SrcIn,
            SrcAtop
        }
    }
}
