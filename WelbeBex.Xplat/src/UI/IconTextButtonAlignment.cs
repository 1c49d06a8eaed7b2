namespace WelbeBex.Xplat.UI
{
	/// <summary>
	/// Juxtaposed puts the icon just before the text; the others centre the text and put the icon at one edge.
	/// </summary>
	public enum IconTextButtonAlignment
	{
		Juxtaposed,
		LeftIconCentredText,
		RightIconCentredText,
	}
}
