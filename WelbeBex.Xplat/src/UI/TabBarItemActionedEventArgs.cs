using System;

namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// Tab bar item actioned event arguments.
    /// </summary>
    public class TabBarItemActionedEventArgs : EventArgs
    {
        /// <summary>
        /// Only the library creates these; a handler sets PreventSelection to stop the tab from
        /// being selected.
        /// </summary>
        internal TabBarItemActionedEventArgs(int itemIndex, bool preventSelection)
        {
            ItemIndex = itemIndex;
            PreventSelection = preventSelection;
        }

        /// <summary>
        /// Gets the index of the tapped item.
        /// </summary>
        /// <value>The item index.</value>
        public int ItemIndex { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="TabBarItemActionedEventArgs"/> prevents selection.
        /// </summary>
        /// <value><c>true</c> if prevent selection; otherwise, <c>false</c>.</value>
        public bool PreventSelection { get; set; }
    }
}
