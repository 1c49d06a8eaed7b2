/*
 * Keeps only icons tagged "solid" and serves the matching embedded solid font.
 */
using System.IO;

namespace WelbeBex.Icons {
	public class FontAwesome5Solid : FontAwesome5 {
		protected override string Style => "solid";
		public override Stream FontStream => GetResource ("Font Awesome 5 Pro-Solid-900.otf");
	}
}
