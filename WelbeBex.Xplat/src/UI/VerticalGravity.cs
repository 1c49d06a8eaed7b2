/*
 * Lists three vertical placements; as declared, Top is 0, Middle 1 and Bottom 2.
 */
namespace WelbeBex.Xplat.UI
{
	public enum VerticalGravity
	{
		Top,
		Middle,
		Bottom,
	}
}
