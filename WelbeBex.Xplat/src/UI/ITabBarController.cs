using System;

namespace WelbeBex.Xplat.UI
{
	/// <summary>
	/// A controller that shows one of its child controllers at a time, picked by a tab bar.
	/// </summary>
	public interface ITabBarController : IViewController
	{
		IViewController[] Controllers { get; set; }
		int SelectedIndex { get; set; }
		IViewController SelectedController { get; set; }

		event EventHandler<TabBarItemActionedEventArgs> TabBarItemActioned;
	}
}
