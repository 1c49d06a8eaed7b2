using Android.Graphics;
using WelbeBex.Xplat.UI.Droid;

namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// A typeface and a size.
    /// </summary>
    public class Font
    {
        static readonly INativeFontProvider provider = new NativeFontProvider();

        public Font(Typeface typeface, FontSizeValue size)
        {
            Typeface = typeface;
            Size = size;
        }

        public Typeface Typeface { get; set; }
        public FontSizeValue Size { get; set; }

        /// <summary>
        /// Loads the font file named after the family and face from Bootstrapper.BundledFontsBasePath,
        /// or gives the regular system font when there is none.
        /// </summary>
        public static Font Bundled(string familyName, string face, FontSizeValue size)
        {
            return new Font(provider.LoadFont(Bootstrapper.BundledFontsBasePath, familyName, face, size), size);
        }

        public static implicit operator Typeface(Font font) => font?.Typeface;
    }
}
