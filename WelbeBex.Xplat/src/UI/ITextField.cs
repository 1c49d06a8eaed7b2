/*
 * An editable field with text and placeholder, font and colours, border and corner, gravity on
 * both axes, multi-line and masked modes, and a TextChanged event.
 */
using System;

namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// An editable text field.
    /// </summary>
    public interface ITextField : IView
    {
        string Text { get; set; }
        float BorderWidth { get; set; }
        Colour BorderColour { get; set; }
        float CornerRadius { get; set; }
        HorizontalGravity HorizontalGravity { get; set; }
        VerticalGravity VerticalGravity { get; set; }
        Font Font { get; set; }
        Colour TextColour { get; set; }
        Colour PlaceholderTextColour { get; set; }
        string PlaceholderText { get; set; }
        bool IsMultiLine { get; set; }
        bool IsMasked { get; set; }

        event EventHandler<TextChangedEventArgs> TextChanged;
    }
}
