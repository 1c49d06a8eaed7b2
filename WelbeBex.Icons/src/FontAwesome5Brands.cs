/*
 * Keeps only icons tagged "brands" and serves the matching embedded brands font.
 */
using System.IO;

namespace WelbeBex.Icons {
	public class FontAwesome5Brands : FontAwesome5 {
		protected override string Style => "brands";
		public override Stream FontStream => GetResource ("Font Awesome 5 Brands-Regular-400.otf");
	}
}
