/*
 * Maps icon names to single-character codepoints by parsing the embedded icons.yml resource, and
 * serves the embedded font that draws those characters. The map is static and built once, on the
 * first CodepointForName call, so every instance shares it.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Reflection;

namespace WelbeBex.Icons {
    public class FontAwesome4 : IIconSource {
		/// <summary>
		/// Lazy defers parsing until the first lookup and, in its default thread-safe mode, runs
		/// LoadNameCodepointMap only once.
		/// </summary>
		static readonly Lazy<Dictionary<string, char>> nameCodepointMap = new Lazy<Dictionary<string, char>>(LoadNameCodepointMap);

		static Dictionary<string, char> LoadNameCodepointMap () {
			const string idPrefix = "    id:";
			const string codepointPrefix = "    unicode:";
			var map = new Dictionary<string, char>();
			using (var stream = new StreamReader(GetResource("icons.yml"), Encoding.UTF8)) {
				string currentId = null;
				while (!stream.EndOfStream) {
					string line = stream.ReadLine ();
					// An id line opens an entry, and a blank id clears it so that later unicode
					// lines are ignored.
					if (line.StartsWith (idPrefix, StringComparison.OrdinalIgnoreCase)) {
						currentId = line.Substring (idPrefix.Length).Trim ();
						if (string.IsNullOrWhiteSpace (currentId)) {
							currentId = null;
							continue;
						}
					}
					int codepoint;
					// Hex text such as "f0a1" becomes 0xF0A1. Values above 0xFFFF are skipped
					// because one char holds only one UTF-16 unit.
					if (currentId != null
						&& line.StartsWith (codepointPrefix, StringComparison.OrdinalIgnoreCase)
						&& int.TryParse (line.Substring (codepointPrefix.Length).Trim(), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out codepoint)
						&& codepoint <= char.MaxValue) {
						map.Add (currentId, (char)codepoint);
						// Clearing the id stops a second unicode line from adding the same key
						// again, which Add would reject by throwing.
						currentId = null;
					}
				}
			}
			return map;
		}

		protected static Stream GetResource(string name)
		{
			var klass = typeof(FontAwesome4);
			// Resource names are namespace plus ".V4." plus file name, e.g.
			// "WelbeBex.Icons.V4.icons.yml".
			return klass.GetTypeInfo().Assembly.GetManifestResourceStream(klass.Namespace + ".V4." + name);
		}

		public Stream FontStream => GetResource("FontAwesome.otf");

        public char CodepointForName(string name)
        {
			char codepoint;
			if (nameCodepointMap.Value.TryGetValue(name, out codepoint))
				return codepoint;
			return '\0';
        }
    }
}
