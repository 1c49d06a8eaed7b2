/*
 * Gives short names to Android's match-parent and wrap-content layout sizes, so layout code can
 * pass them as widths or heights.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace WelbeBex.Xplat.UI.Droid
{
	public static class Sizing
	{
		public const int Match = ViewGroup.LayoutParams.MatchParent;
		public const int Wrap = ViewGroup.LayoutParams.WrapContent;
	}
}
