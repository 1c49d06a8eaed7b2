/*
 * An immutable ARGB value. Shading, contrast and conversion to and from Android's Color all go
 * through one static NativeColourProvider, and the ColorDrawable operators build on the Color
 * ones. WithAlpha scales 0 to 1 into a byte with Math.Round, which rounds halves to even: 0.5
 * gives 127.5, rounded to 128.
 */
using System;
using Android.Graphics;
using Android.Graphics.Drawables;
using WelbeBex.Xplat.UI.Droid;

namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// An ARGB colour that converts to and from the native colour types.
    /// </summary>
    public struct Colour
    {
        static readonly INativeColourProvider provider = new NativeColourProvider();

        private Colour(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public static Colour Black => FromRGB(0, 0, 0);
        public static Colour White => FromRGB(255, 255, 255);
        public static Colour Transparent => FromARGB(0, 0, 0, 0);

        /// <summary>
        /// RGB colours are always fully opaque, alpha 255.
        /// </summary>
        public static Colour FromRGB(byte r, byte g, byte b) => new Colour(255, r, g, b);

        public static Colour FromARGB(byte a, byte r, byte g, byte b) => new Colour(a, r, g, b);

        /// <summary>
        /// The same colour with the given alpha, from 0 to 1.
        /// </summary>
        public Colour WithAlpha(double alpha) => new Colour((byte)Math.Round(alpha * 255), R, G, B);

        public Colour DarkerShade() => provider.DarkerShade(this, 1);

        public Colour ContrastingBlackOrWhite() => provider.ContrastingBlackOrWhite(this);

        public static implicit operator Color(Colour colour) => provider.NativeFromColour(colour);

        public static implicit operator Colour(Color colour) => provider.ColourFromNative(colour);

        /// <summary>
        /// Each conversion makes a new drawable filled with the colour.
        /// </summary>
        public static implicit operator ColorDrawable(Colour colour) => new ColorDrawable(colour);

        /// <summary>
        /// Reads the drawable's Color and converts it through the provider.
        /// </summary>
        public static implicit operator Colour(ColorDrawable drawable) => drawable.Color;
    }
}
