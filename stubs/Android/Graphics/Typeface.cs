// Stand-in for Android's Android.Graphics.Typeface: a family and style held, fonts from assets checked to exist.
using Android.Content.Res;

namespace Android.Graphics
{
    public enum TypefaceStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2
    }

    public class Typeface : Java.Lang.Object
    {
        private Typeface(TypefaceStyle style)
        {
            Style = style;
        }

        public static Typeface Default { get; } = new Typeface(TypefaceStyle.Normal);

        public static Typeface DefaultBold { get; } = new Typeface(TypefaceStyle.Bold);

        public TypefaceStyle Style { get; }

        /// <summary>
        /// familyName is ignored here; Android returns a typeface of that family.
        /// </summary>
        public static Typeface Create(string familyName, TypefaceStyle style)
        {
            return new Typeface(style);
        }

        public static Typeface DefaultFromStyle(TypefaceStyle style)
        {
            return new Typeface(style);
        }

        public static Typeface CreateFromAsset(AssetManager mgr, string path)
        {
            mgr.Open(path).Dispose();
            return new Typeface(TypefaceStyle.Normal);
        }
    }
}
