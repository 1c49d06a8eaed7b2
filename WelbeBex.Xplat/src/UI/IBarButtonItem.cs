namespace WelbeBex.Xplat.UI
{
	/// <summary>
	/// A button on a navigation bar.
	/// </summary>
	public interface IBarButtonItem : IBarItem
	{
		IView CustomView { get; }
	}
}
