/*
 * Maps font weights to Android's built-in typefaces paired with a size. Each float overload
 * converts the size to FontSizeValue and calls the matching overload.
 */
using Android.Graphics;

namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// Factory methods for creating <see cref="Font"/> structs for
    /// the built-in device fonts.
    /// </summary>
    public static class SystemFont
    {
        public static Font Light(float size) => Light((FontSizeValue)size);

        public static Font Regular(float size) => Regular((FontSizeValue)size);

        public static Font Medium(float size) => Medium((FontSizeValue)size);

        public static Font Semibold(float size) => Semibold((FontSizeValue)size);

        public static Font Bold(float size) => Bold((FontSizeValue)size);

        public static Font Italic(float size) => Italic((FontSizeValue)size);

        /// <summary>
        /// Light and Medium come from named sans-serif families, while Regular, Bold and Italic use
        /// Typeface's default instances.
        /// </summary>
        public static Font Light(FontSizeValue size) => new Font(Typeface.Create("sans-serif-light", TypefaceStyle.Normal), size);

        public static Font Regular(FontSizeValue size) => new Font(Typeface.Default, size);

        public static Font Medium(FontSizeValue size) => new Font(Typeface.Create("sans-serif-medium", TypefaceStyle.Normal), size);

        /// <summary>
        /// Uses the same sans-serif-medium family as Medium, so the two render alike.
        /// </summary>
        public static Font Semibold(FontSizeValue size) => new Font(Typeface.Create("sans-serif-medium", TypefaceStyle.Normal), size);

        public static Font Bold(FontSizeValue size) => new Font(Typeface.DefaultBold, size);

        public static Font Italic(FontSizeValue size) => new Font(Typeface.DefaultFromStyle(TypefaceStyle.Italic), size);
    }
}
