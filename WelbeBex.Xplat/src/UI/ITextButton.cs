namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// A button showing text.
    /// </summary>
    public interface ITextButton : IButtonView
    {
        string Text { get; set; }
        Colour TextColour { get; set; }
        Font Font { get; set; }
    }
}
