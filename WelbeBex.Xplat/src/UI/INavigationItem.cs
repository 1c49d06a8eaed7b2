namespace WelbeBex.Xplat.UI
{
	/// <summary>
	/// What a navigation bar shows while a controller is on top.
	/// </summary>
	public interface INavigationItem
	{
		string Title { get; set; }
		IBarButtonItem LeftBarButtonItem { get; set; }
		IBarButtonItem RightBarButtonItem { get; set; }
		IView TitleView { get; set; }
	}
}
