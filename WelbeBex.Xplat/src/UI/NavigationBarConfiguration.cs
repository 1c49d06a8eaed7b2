namespace WelbeBex.Xplat.UI
{
	/// <summary>
	/// Looks of a navigation bar; a null colour, font or image leaves the bar's default.
	/// </summary>
	public class NavigationBarConfiguration
	{
		public Colour? BackgroundColour { get; set; }
		public bool ShowsSeparator { get; set; }

		public Font TitleFont { get; set; }
		public Colour? TitleColour { get; set; }

		public Colour? ButtonTintColour { get; set; }
		public Image BackButtonImage { get; set; }
	}
}
