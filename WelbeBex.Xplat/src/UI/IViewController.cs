/*
 * A controller with one root container view and links to its place in the tree: parent, enclosing
 * tab bar and navigation controllers, and the controllers it presents or is presented by.
 */
using System;

namespace WelbeBex.Xplat.UI
{
	/// <summary>
	/// A controller that owns one container view and takes part in the controller tree.
	/// </summary>
	public interface IViewController
	{
		IContainerView View { get; }
		string Title { get; set; }
		ITabBarItem TabBarItem { get; }
		INavigationItem NavigationItem { get; }
		ITabBarController TabBarController { get; }
		INavigationController NavigationController { get; }
		IViewController ParentController { get; }
		IViewController PresentedController { get; }
		IViewController PresentingController { get; }
		/// <summary>
		/// XNavigationController reads this when the controller comes on top, to hide or show the
		/// tab bar.
		/// </summary>
		bool HidesBottomBarWhenPushed { get; set; }

		void PresentController(IViewController controllerToPresent, bool animated, Action completion = null);
		void DismissController(bool animated, Action completion = null);
		void AddChildController(IViewController childController);
		void DidMoveToParentController(IViewController parentController);
	}
}
