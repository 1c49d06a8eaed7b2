namespace WelbeBex.Xplat.UI
{
	/// <summary>
	/// A controller that shows the top of a stack of controllers under a navigation bar.
	/// </summary>
	public interface INavigationController : IViewController
	{
		IViewController TopController { get; }

		void PushController(IViewController controller, bool animated);
		void PopController(bool animated);
	}
}
