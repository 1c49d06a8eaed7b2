using System.Collections.Generic;

namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// A list of sections of rows, between an optional header and footer, filled by a binder.
    /// </summary>
    public interface IListView : IView
    {
        IListViewBinder Binder { get; set; }
        bool HideRowSeparators { get; set; }
        Colour RowSeparatorColour { get; set; }
        List<IListViewRow> VisibleRows { get; }
        IView HeaderView { get; set; }
        IView FooterView { get; set; }

        void NotifyDataChanged();
        IListViewRow GetRowAtPath(RowPath rowPath);
        RowPath RowPathFromPosition(int position);
        int PositionFromRowPath(RowPath rowPath);
    }
}
