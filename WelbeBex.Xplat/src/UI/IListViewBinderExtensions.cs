using System;

namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// Extensions for <see cref="IListViewBinder"/>.
    /// </summary>
    public static class IListViewBinderExtensions
    {
        /// <summary>
        /// A null section header passes; any other header must be of the given type.
        /// </summary>
        public static IListViewSectionHeader CreateSectionHeaderWithTypeCheck(this IListViewBinder binder, Type type, int section)
        {
            var header = binder.CreateSectionHeader(section);
            if (header != null && !type.IsInstanceOfType(header))
                throw new InvalidOperationException($"Section header of type '{header.GetType()}' is not of type {type}");

            return header;
        }

        public static IListViewRow CreateRowWithTypeCheck(this IListViewBinder binder, Type type, RowPath rowPath)
        {
            var row = binder.CreateRow(rowPath);
            if (!type.IsInstanceOfType(row))
                throw new InvalidOperationException($"Row of type '{row?.GetType()}' is not of type {type}");

            return row;
        }
    }
}
