using System;

namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// Represents the top, left, right and bottom distances between elements and a frame.
    /// </summary>
    public struct EdgeInsets
    {
        /// <summary>
        /// Arguments go left, top, right, bottom, which is not the order ToString and Equals use.
        /// </summary>
        public EdgeInsets(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        /// <summary>
        /// A new zero value each time, equal to default(EdgeInsets).
        /// </summary>
        public static EdgeInsets None => new EdgeInsets(0, 0, 0, 0);

        /// <summary>
        /// Gets or sets the distance between the top edge of the frame and the contained content.
        /// </summary>
        /// <value>The distance between the top and the contained content.</value>
        public int Top { get; set; }

        /// <summary>
        /// Gets or sets the distance between the left edge of the frame and the contained content.
        /// </summary>
        /// <value>The distance between the left and the contained content.</value>
        public int Left { get; set; }

        /// <summary>
        /// Gets or sets the distance between the bottom edge of the frame and the contained content.
        /// </summary>
        /// <value>The distance between the bottom and the contained content.</value>
        public int Bottom { get; set; }

        /// <summary>
        /// Gets or sets the distance between the right edge of the frame and the contained content.
        /// </summary>
        /// <value>The distance between the right and the contained content.</value>
        public int Right { get; set; }

        /// <summary>
        /// Gets the horizontal distance (the sum of the left and right values).
        /// </summary>
        /// <value>The horizontal distance.</value>
        public int Horizontal => Left + Right;

        /// <summary>
        /// Gets the vertical distance (the sum of the top and bottom values).
        /// </summary>
        /// <value>The vertical distance.</value>
        public int Vertical => Top + Bottom;

        public override string ToString()
        {
            return $"[EdgeInsets: Top={Top}, Left={Left}, Bottom={Bottom}, Right={Right}]";
        }

        /// <summary>
        /// Boxed values of other types, and null, compare unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is EdgeInsets))
                return false;
            var other = (EdgeInsets)obj;

            return (other.Top == Top)
                && (other.Left == Left)
                && (other.Bottom == Bottom)
                && (other.Right == Right);
        }

        public override int GetHashCode()
        {
            // Overflow wraps instead of throwing; for example 23*31+Top gives 713+Top, and the
            // result is folded three more times.
            unchecked
            {
                var hash = 23;

                hash = (hash * 31) + this.Top.GetHashCode();
                hash = (hash * 31) + this.Left.GetHashCode();
                hash = (hash * 31) + this.Bottom.GetHashCode();

                return (hash * 31) + this.Right.GetHashCode();
            }
        }

        /// <summary>
        /// Value equality on all four sides; two default instances are equal to None.
        /// </summary>
        public static bool operator ==(EdgeInsets insets1, EdgeInsets insets2)
        {
            return insets1.Equals(insets2);
        }

        public static bool operator !=(EdgeInsets insets1, EdgeInsets insets2)
        {
            return !insets1.Equals(insets2);
        }
    }
}
