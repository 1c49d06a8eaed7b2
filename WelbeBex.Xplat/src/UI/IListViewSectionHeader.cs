namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// The header of a list view section.
    /// </summary>
    public interface IListViewSectionHeader : IView
    {
        ILabel TextLabel { get; }
    }
}
