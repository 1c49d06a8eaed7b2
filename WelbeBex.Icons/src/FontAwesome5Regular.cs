/*
 * Keeps only icons tagged "regular" and serves the matching embedded regular font.
 */
using System.IO;

namespace WelbeBex.Icons {
	public class FontAwesome5Regular : FontAwesome5 {
		protected override string Style => "regular";
		public override Stream FontStream => GetResource ("Font Awesome 5 Pro-Regular-400.otf");
	}
}
