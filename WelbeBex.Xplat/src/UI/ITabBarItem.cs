namespace WelbeBex.Xplat.UI
{
	/// <summary>
	/// The tab of a controller in a tab bar controller.
	/// </summary>
	public interface ITabBarItem : IBarItem
	{
		Image SelectedImage { get; set; }
		Colour? UnselectedLabelColour { get; set; }
		Colour? SelectedLabelColour { get; set; }
		string BadgeValue { get; set; }
	}
}
