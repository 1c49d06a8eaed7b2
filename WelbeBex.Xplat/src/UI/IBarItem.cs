namespace WelbeBex.Xplat.UI
{
	/// <summary>
	/// An item shown on a tab bar or navigation bar.
	/// </summary>
	public interface IBarItem
	{
		Image Image { get; set; }
		string Title { get; set; }
	}
}
