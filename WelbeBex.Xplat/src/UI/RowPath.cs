/*
 * A value key for a list position, compared by section and row, so it works in equality checks and
 * as a key in hash-based collections.
 */
namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// The section and row of a list view item; a section header has row -1.
    /// </summary>
    public struct RowPath
    {
        public RowPath(int section, int row)
        {
            Section = section;
            Row = row;
        }

        /// <summary>
        /// Both parts are -1, so it never equals a real row or a section header.
        /// </summary>
        public static RowPath Empty => new RowPath(-1, -1);

        public int Section { get; set; }
        public int Row { get; set; }

        /// <summary>
        /// Only a boxed RowPath can be equal; null or any other type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is RowPath && this == (RowPath)obj;
        }

        public override int GetHashCode()
        {
            // For example, (2, 3) hashes to 65. (0, 31) and (1, 0) both hash to 31, so equality
            // still decides.
            return (Section * 31) + Row;
        }

        public static bool operator ==(RowPath path1, RowPath path2)
        {
            return path1.Section == path2.Section && path1.Row == path2.Row;
        }

        public static bool operator !=(RowPath path1, RowPath path2)
        {
            return !(path1 == path2);
        }
    }
}
