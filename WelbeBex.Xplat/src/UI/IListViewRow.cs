namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// A row of a list view: an image, a title, a detail text and an accessory view.
    /// </summary>
    public interface IListViewRow : IView
    {
        IImageView ImageView { get; }
        ILabel TextLabel { get; }
        ILabel DetailTextLabel { get; }
        IView AccessoryView { get; set; }
        Colour HighlightedBackgroundColour { get; set; }
        IContainerView CustomContentView { get; }
    }
}
