/*
 * A text view with font, colour, gravity on both axes, padding, and a line limit paired with the
 * truncation mode for text that goes past it.
 */
namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// A view showing text.
    /// </summary>
    public interface ILabel : IView
    {
        string Text { get; set; }
        Font Font { get; set; }
        Colour TextColour { get; set; }
        HorizontalGravity HorizontalGravity { get; set; }
        VerticalGravity VerticalGravity { get; set; }
        int MaximumLines { get; set; }
        LineTruncation LineTruncationMode { get; set; }
        EdgeInsets Padding { get; set; }
    }
}
