/*
 * Base for icon sources that differ by style. It parses the shared embedded icons.yml into a
 * per-instance map from name to codepoint, keeping only icons whose style list includes the
 * subclass's Style. Subclasses supply Style and FontStream. The map is filled lazily, under a
 * lock, on the first lookup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace WelbeBex.Icons {
	public abstract class FontAwesome5 : IIconSource {
		private readonly Dictionary<string, char> nameCodepointMap = new Dictionary<string, char> ();

		protected abstract string Style { get; }
		public abstract Stream FontStream { get; }

		Dictionary<string, char> NameCodepointMap {
			get {
				lock (nameCodepointMap) {
					// An empty map is read as not built yet, so a file with no matching entries is
					// parsed again on every lookup.
					if (nameCodepointMap.Count == 0) {
						BuildNameCodepointMap ();
					}
					return nameCodepointMap;
				}
			}
		}

		void BuildNameCodepointMap () {
			using (var stream = new StreamReader (GetResource ("icons.yml"), Encoding.UTF8)) {
				string currentId = null;
				bool readingStyles = false;
				var currentStyles = new List<string> ();
				const string stylePrefix = "    - ";
				const string codepointPrefix = "  unicode: ";
				while (!stream.EndOfStream) {
					string line = stream.ReadLine ();
					// Any non-empty line that is not indented starts a new icon entry and resets
					// the collected styles.
					if (line.Length > 0 && line[0] != ' ') {
						currentId = line.Trim ();
						// NOTE: there are some lines without tailing ':'
						while (currentId.EndsWith(":")) {
	                        currentId = currentId.Substring(0, currentId.Length - 1);
						}
						if (string.IsNullOrWhiteSpace (currentId)) {
							currentId = null;
							continue;
						}

						readingStyles = false;
						currentStyles.Clear ();
					}
					if (currentId != null) {
						// The styles block must come before the unicode line; otherwise the style
						// check below fails and the icon is left out.
						if (line == "  styles:") {
							readingStyles = true;
						} else if (readingStyles && line.StartsWith (stylePrefix, StringComparison.OrdinalIgnoreCase)) {
							currentStyles.Add (line.Remove (0, stylePrefix.Length));
						} else {
							int codepoint;
							// Hex codepoints above 0xFFFF are skipped because a single char cannot
							// hold them.
							if (line.StartsWith (codepointPrefix, StringComparison.OrdinalIgnoreCase) && currentStyles.Contains (Style) && int.TryParse (line.Remove (0, codepointPrefix.Length), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out codepoint) && codepoint <= char.MaxValue) {
								nameCodepointMap.Add (currentId, (char)codepoint);
								currentId = null;
							}
						}
					}
				}
			}
		}

		protected static Stream GetResource (string name) {
			var klass = typeof (FontAwesome5);
			return klass.GetTypeInfo ().Assembly.GetManifestResourceStream (klass.Namespace + ".V5." + name);
		}

		public char CodepointForName (string name) {
			if (NameCodepointMap.TryGetValue (name, out var codepoint)) {
				return codepoint;
			}
			// An unknown name returns the null character rather than throwing.
			return '\0';
		}
	}
}
