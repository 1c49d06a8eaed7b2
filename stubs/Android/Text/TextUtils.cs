// Stand-in for Android's Android.Text.TextUtils and its TruncateAt, so the project builds and runs off Android.
namespace Android.Text
{
    public static class TextUtils
    {
        public sealed class TruncateAt : Java.Lang.Object
        {
            private TruncateAt()
            {
            }

            public static TruncateAt End { get; } = new TruncateAt();
        }
    }
}
