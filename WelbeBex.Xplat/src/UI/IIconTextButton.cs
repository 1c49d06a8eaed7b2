/*
 * A text button that adds an icon and its alignment, separate highlighted icon, text and
 * background colours, a border and corner radius, per-part horizontal adjustments and an enabled
 * flag.
 */
namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// A button showing an icon and text.
    /// </summary>
    public interface IIconTextButton : ITextButton
    {
        Image Icon { get; set; }
        Image HighlightedIcon { get; set; }
        IconTextButtonAlignment Alignment { get; set; }
        int IconHorizontalPositionAdjustment { get; set; }
        int TextHorizontalPositionAdjustment { get; set; }
        float BorderWidth { get; set; }
        Colour BorderColour { get; set; }
        float CornerRadius { get; set; }
        Colour HighlightedBackgroundColour { get; set; }
        Colour HighlightedTextColour { get; set; }
        bool IsEnabled { get; set; }
    }
}
