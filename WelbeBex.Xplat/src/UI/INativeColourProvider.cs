/*
 * Converts between the shared Colour type and Android's Color, and derives lighter, darker or
 * contrasting black-or-white shades.
 */
using Android.Graphics;

namespace WelbeBex.Xplat.UI
{
    interface INativeColourProvider
    {
        Color LighterShade(Color color, float level);
        Color DarkerShade(Color color, float level);
        Color ContrastingBlackOrWhite(Color color);
        Color NativeFromColour(Colour colour);
        Colour ColourFromNative(Color colour);
    }
}
