namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// Gives a list view its sections and rows, makes and fills their views, and hears row taps.
    /// Heights are in dp.
    /// </summary>
    public interface IListViewBinder
    {
        int GetSectionCount();
        int GetRowCount(int section);
        IListViewSectionHeader CreateSectionHeader(int section);
        IListViewRow CreateRow(RowPath rowPath);
        void BindSectionHeader(int section, IListViewSectionHeader header);
        void BindRow(RowPath rowPath, IListViewRow row);
        int GetSectionHeaderHeight(int section);
        int GetRowHeight(RowPath rowPath);
        void OnRowActioned(RowPath rowPath);
    }
}
