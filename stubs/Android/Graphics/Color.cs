// Stand-in for Android's Android.Graphics.Color: an ARGB value that converts to int, so the project builds and runs off Android.
namespace Android.Graphics
{
    public struct Color
    {
        private readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public Color(int r, int g, int b, int a)
        {
            argb = (a & 0xFF) << 24 | (r & 0xFF) << 16 | (g & 0xFF) << 8 | (b & 0xFF);
        }

        public static Color Black => new Color(0, 0, 0, 255);

        public static Color White => new Color(255, 255, 255, 255);

        public static Color Transparent => new Color(0);

        public byte A => (byte)(argb >> 24);

        public byte R => (byte)(argb >> 16);

        public byte G => (byte)(argb >> 8);

        public byte B => (byte)argb;

        public static Color Argb(int alpha, int red, int green, int blue)
        {
            return new Color(red, green, blue, alpha);
        }

        /// <summary>
        /// Reads only hex after dropping the first character unchecked, so "red" gives 0x000000ED,
        /// where Android accepts colour names like red.
        /// </summary>
        public static Color ParseColor(string colorString)
        {
            var value = System.Convert.ToUInt32(colorString.Substring(1), 16);
            return new Color(colorString.Length == 7 ? (int)(value | 0xFF000000) : (int)value);
        }

        public static implicit operator int(Color color)
        {
            return color.argb;
        }
    }
}
