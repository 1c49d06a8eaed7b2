/*
 * Keeps only icons tagged "light" and serves the matching embedded light font.
 */
using System.IO;

namespace WelbeBex.Icons {
	public class FontAwesome5Light : FontAwesome5 {
		protected override string Style => "light";
		public override Stream FontStream => GetResource ("Font Awesome 5 Pro-Light-300.otf");
	}
}
