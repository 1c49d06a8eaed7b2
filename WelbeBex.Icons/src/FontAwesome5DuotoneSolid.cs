/*
 * Keeps only icons tagged "duotone" and serves the embedded duotone solid font.
 */
using System.IO;

namespace WelbeBex.Icons {
	public class FontAwesome5DuotoneSolid : FontAwesome5 {
		protected override string Style => "duotone";
		public override Stream FontStream => GetResource ("Font Awesome 5 Duotone-Solid-900.otf");
	}
}
