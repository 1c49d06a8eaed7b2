/*
 * Turns a font directory, family, face and size into an Android Typeface; Font.Bundled calls it.
 */
using Android.Graphics;

namespace WelbeBex.Xplat.UI
{
    interface INativeFontProvider
    {
        Typeface LoadFont(string directory, string familyName, string face, FontSizeValue size);
    }
}
