namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// A button showing an image.
    /// </summary>
    public interface IImageButton : IButtonView
    {
        Image Image { get; set; }
    }
}
