namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// A view made by ViewFactory; Width and Height are in pixels.
    /// </summary>
    public interface IView
    {
        bool IsHidden { get; set; }
        int Width { get; }
        int Height { get; }
        float WidthFloat { get; }
        float HeightFloat { get; }
        Colour BackgroundColour { get; set; }

        void ConfigureDefaults();
    }
}
