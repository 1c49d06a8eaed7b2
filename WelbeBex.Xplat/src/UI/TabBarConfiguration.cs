namespace WelbeBex.Xplat.UI
{
	/// <summary>
	/// Looks of a tab bar; a null colour or font leaves the bar's default.
	/// </summary>
	public class TabBarConfiguration
	{
		public Colour? BackgroundColour { get; set; }
		public bool ShowsSeparator { get; set; }

		public Colour? SelectedLabelColour { get; set; }
		public Colour? UnselectedLabelColour { get; set; }
		public Font LabelFont { get; set; }
		public float LabelVerticalOffset { get; set; }

		public Colour? SelectedIconColour { get; set; }
		public Colour? UnselectedIconColour { get; set; }
		public float IconVerticalOffset { get; set; }
	}
}
