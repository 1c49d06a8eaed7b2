/*
 * Does colour arithmetic for Android: lightening and darkening by a clamped level, choosing black
 * or white for contrast, and converting between Android Color and the cross-platform Colour.
 */
using System;
using Android.Graphics;

namespace WelbeBex.Xplat.UI.Droid
{
    /// <summary>
    /// An implementation of <see cref="INativeColourProvider"/> for Android.
    /// </summary>
    struct NativeColourProvider : INativeColourProvider
    {
	    public Color LighterShade (Color color, float level)
	    {
		    if (level <= 0f)
			    return color;
	        
		    if (level > 10f)
			    level = 10f;
	        
		    // The step is level × 25, at least 15 and at most 250 after the clamp above. Level 2
		    // gives 50, so red 200 becomes 250 and red 230 stops at 255, and alpha is kept
		    // unchanged.
		    var quantity = (byte)Math.Min(Math.Max(level * 25, 15), 255);
		    var red = color.R;
		    var green = color.G;
		    var blue = color.B;
	        return new Color(Math.Min(red + quantity, 255), Math.Min(green + quantity, 255), Math.Min(blue + quantity, 255), color.A);
	    }

	    public Color DarkerShade (Color color, float level)
	    {
		    if (level <= 0f)
			    return color;
	        
		    if (level > 10f)
			    level = 10f;
	        
		    var quantity = (byte)Math.Min(Math.Max (level * 25, 15), 255);
		    var red = color.R;
		    var green = color.G;
		    var blue = color.B;
	        return new Color(Math.Max(red - quantity, 0), Math.Max(green - quantity, 0), Math.Max(blue - quantity, 0), color.A);
	    }

	    public Color ContrastingBlackOrWhite (Color color)
	    {
		    // Convert the color to a percentage of its maximal red, green and blue values.
		    var red = color.R / 255f;
		    var green = color.G / 255f;
		    var blue = color.B / 255f;
	        
	        // This is one minus the weighted luminance, so a light colour gives a low value and
	        // gets black. Pure white gives 0 and black; pure black gives 1 and white.
	        double perceivedLuminosity = 1 - (0.299 * red + 0.587 * green + 0.114 * blue);
	        return perceivedLuminosity < 0.5 ? Color.Black : Color.White;
	    }

		public Color NativeFromColour(Colour colour) => Color.Argb(colour.A, colour.R, colour.G, colour.B);

		public Colour ColourFromNative(Color colour) => Colour.FromARGB(colour.A, colour.R, colour.G, colour.B);
	}
}
