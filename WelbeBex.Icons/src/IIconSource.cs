/*
 * Contract for an icon font: its font data as a stream and the character for each icon name.
 */
using System.IO;

namespace WelbeBex.Icons {
	public interface IIconSource {
		Stream FontStream { get; }
		char CodepointForName (string name);
	}
}
