namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// A font size and its unit; a plain float converts to scaled pixels.
    /// </summary>
    public struct FontSizeValue
    {
        public FontSizeValue(float value, FontSizeUnit unit)
        {
            Value = value;
            Unit = unit;
        }

        public float Value { get; }
        public FontSizeUnit Unit { get; }

        public static implicit operator FontSizeValue(float value) => new FontSizeValue(value, FontSizeUnit.ScaledPixels);
    }
}
