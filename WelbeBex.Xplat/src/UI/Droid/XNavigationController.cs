namespace WelbeBex.Xplat.UI.Droid
{
	using System.Linq;
	using Android.App;
	using Android.Views;
	using Android.Widget;

	/// <summary>
	/// Shows the top child controller's view under an XNavigationBar. Child controllers and the
	/// bar's items stay in step: one navigation item per child, in push order.
	/// </summary>
	public class XNavigationController : XViewController, INavigationController
	{
		private XContainerView controllerContentView;
		private XNavigationBar navigationBar;
		// The bar's pop hook does not say whether the pop animates; the back arrow always does.
		private bool popAnimated = true;

		public XNavigationController(Activity activity, IViewController rootController)
			: base(activity)
		{
			this.navigationBar = new XNavigationBar(activity);
			// Every pop, from PopController or the back arrow, goes through these hooks, so the
			// bar and the controllers pop once; the root is never popped.
			this.navigationBar.ShouldPopItem = (bar, item) => this.ChildControllers.Length > 1;
			this.navigationBar.DidPopItem = (bar, item) => this.ControllerPopped();
			this.ConfigureNavigationBar(new NavigationBarConfiguration());
			this.PushController(rootController, false);
		}

		public XNavigationBar NavigationBar => this.navigationBar;

		/// <summary>
		/// Appearance calls are forwarded by hand in ShowTopController, because only the top child
		/// should receive them.
		/// </summary>
		internal override bool ShouldAutomaticallyForwardAppearanceMethods => false;

		internal override void ViewDidLoad()
		{
			var holder = new LinearLayout(this.Activity) { Orientation = Orientation.Vertical };
			this.View.AddView(holder, Sizing.Match, Sizing.Match);
			holder.AddView(this.navigationBar, new LinearLayout.LayoutParams(Sizing.Match, DroidExtensions.dp(56), 0));

			this.controllerContentView = new XContainerView(this.Activity);
			holder.AddView(this.controllerContentView, new LinearLayout.LayoutParams(Sizing.Match, 0, 1.0f));

			base.ViewDidLoad();
			this.ShowTopController(null, false);
		}

		public virtual IViewController TopController => this.ChildControllers.LastOrDefault();

		public virtual void PushController(IViewController controller, bool animated)
		{
			var oldTopController = (XViewController)this.TopController;
			var pushedController = (XViewController)controller;
			pushedController.NavigationController = this;
			this.AddChildControllerImpl(pushedController, false, animated);
			this.navigationBar.PushNavigationItem((XNavigationItem)pushedController.NavigationItem, animated);
			this.ShowTopController(oldTopController, animated);
		}

		public virtual void PopController(bool animated)
		{
			this.popAnimated = animated;
			this.navigationBar.PopNavigationItem(animated);
			this.popAnimated = true;
		}

		public void ConfigureNavigationBar(NavigationBarConfiguration configuration)
		{
			this.navigationBar.Configure(configuration);
		}

		private void ControllerPopped()
		{
			var poppedController = (XViewController)this.TopController;
			poppedController.RemoveFromParentController();
			this.ShowTopController(poppedController, this.popAnimated);
		}

		/// <summary>
		/// Transition order is: old view begins disappearing, the top view appears fully, then the
		/// old view ends. Before the view loads only the tab bar is updated.
		/// </summary>
		private void ShowTopController(XViewController oldTopController, bool animated)
		{
			var topController = (XViewController)this.TopController;
			var holder = this.controllerContentView;
			if (holder != null)
			{
				oldTopController?.BeginAppearanceTransition(false, animated);
				holder.RemoveAllViews();
				topController.BeginAppearanceTransition(true, animated);
				holder.AddView(topController.View, new ViewGroup.LayoutParams(Sizing.Match, Sizing.Match));
				topController.EndAppearanceTransition();
				oldTopController?.EndAppearanceTransition();
			}
			if (this.TabBarController is XTabBarController tabBarController)
			{
				tabBarController.TabBar.Visibility = topController.HidesBottomBarWhenPushed ? ViewStates.Gone : ViewStates.Visible;
			}
		}
	}
}
