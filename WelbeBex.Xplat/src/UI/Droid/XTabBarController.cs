/*
 * Hosts child view controllers as tabs: a vertical layout holds a content area showing the
 * selected child's view above an XTabBar with one item per child. BindTabs rebuilds the bar from
 * ChildControllers, and SelectViewController swaps the content view while driving appearance
 * transitions itself. Selection reaches SelectViewController from the bar's selection events, the
 * SelectedIndex and SelectedController setters, ViewDidLoad and SetControllers, and tab indices
 * double as menu item ids. selectedIndex stays -1 until the first selection.
 */
namespace WelbeBex.Xplat.UI.Droid
{
	using System;
	using System.Linq;
	using Android.App;
	using Android.Graphics;
	using Android.Views;
	using Android.Widget;
	using Android.Support.V4.Content;
	using static Android.Support.Design.Widget.BottomNavigationView;
	using SupportColor = Android.Support.V4.Content.ContextCompat;

	public class XTabBarController : XViewController, ITabBarController
	{
		private XContainerView controllerContentView;
		private XTabBar tabBar;
		private TabBarConfiguration tabBarConfiguration;
		/// <summary>
		/// -1 means nothing has been selected yet.
		/// </summary>
		private int selectedIndex = -1;

		public XTabBarController(Activity activity)
			: base(activity)
		{
			this.tabBar = new XTabBar(activity);
			// Gives tabBarConfiguration a value from the start; with no children yet, BindTabs
			// only clears the bar.
			this.ConfigureTabBar(new TabBarConfiguration());
		}

		public XTabBar TabBar => this.tabBar;

		/// <summary>
		/// Off because SelectViewController calls Begin/EndAppearanceTransition on children itself.
		/// </summary>
		internal override bool ShouldAutomaticallyForwardAppearanceMethods => false;

		internal override void ViewDidLoad()
		{
			var activity = this.Activity;
			this.View.SetBackgroundColor(Color.Black);

			var holder = new LinearLayout(activity) { Orientation = Orientation.Vertical };
			this.View.AddView(holder, Sizing.Match, Sizing.Match);

			this.controllerContentView = new XContainerView(activity);
			// Height 0 with weight 1 lets the content area take all height the bar leaves.
			holder.AddView(this.controllerContentView, new LinearLayout.LayoutParams(Sizing.Match, 0, 1.0f));

			// Default bar height is 56dp in pixels, e.g. 147 at density 2.625. GetIdentifier
			// returns 0 when the design library's dimension is not found, and the default is kept.
			var tabBarHeight = (int)(Android.Content.Res.Resources.System.DisplayMetrics.Density * 56);
			var barHeightId = activity.Resources.GetIdentifier("design_bottom_navigation_height", "dimen", activity.PackageName);
			if (barHeightId != 0)
			{
				tabBarHeight = activity.Resources.GetDimensionPixelSize(barHeightId);
			}
			this.tabBar.BottomNavigationView.NavigationItemSelected += this.TabBarItemSelected;
			this.tabBar.BottomNavigationView.NavigationItemReselected += this.TabBarItemReselected;
			holder.AddView(this.tabBar, new LinearLayout.LayoutParams(Sizing.Match, tabBarHeight, 0));

			// Base ViewDidLoad runs after the views exist, so child controllers can be shown in
			// them.
			base.ViewDidLoad();
			if (this.ChildControllers.Length > 0)
			{
				this.BindTabs();
				// The flag makes XTabBar.OnMenuItemClick raise no ItemActioned while the first tab
				// is selected in code.
				this.TabBar.SuppressItemActionedEvent = true;
				this.SelectViewController(0);
				this.TabBar.SuppressItemActionedEvent = false;
			}
		}

		internal virtual void SetControllers(XViewController[] newControllers, bool animated)
		{
			// Controllers present in both the old and new sets stay attached, and only new ones
			// are added. Any change resets the selection to tab 0, and the controller shown until
			// then disappears unless it is the new tab 0.
			if (!newControllers.SequenceEqual(this.ChildControllers))
			{
				// Taken before the children change; it is null when nothing was selected.
				var shownController = this.ChildControllers.ElementAtOrDefault(this.selectedIndex);
				var removedControllers = new System.Collections.Generic.List<XViewController>(this.ChildControllers);
				removedControllers.RemoveAll(controller => newControllers.Contains(controller));
				foreach (var removedController in removedControllers)
				{
					removedController.WillMoveToParentControllerImpl(null, false, animated: animated);
					removedController.RemoveFromParentController();
				}
				foreach (var newController in newControllers)
				{
					if (newController.ParentController != this)
					{
						// Controllers already attached here are skipped so they are not added
						// twice.
						this.AddChildControllerImpl(newController, false, animated: animated);
					}
				}
				this.BindTabs();
				// Passing the old shown controller forces reselection of tab 0 even if index 0 was
				// already selected.
				this.SelectViewController(0, shownController);
			}
		}

		private void BindTabs()
		{
			if (this.tabBar != null)
			{
				this.tabBar.ClearItems();
				for (int i = 0; i < this.ChildControllers.Length; i++)
				{
					// Each child's TabBarItem must be an XTabBarItem, or this cast throws.
					this.tabBar.AddItem((XTabBarItem)this.ChildControllers[i].TabBarItem);
				}
			}
		}
		
		/// <summary>
		/// An index beyond the number of children is ignored. A negative index would throw once a
		/// selection exists. A shown controller is given when the children were replaced, and
		/// then the selection is made even when the index is unchanged.
		/// </summary>
		private void SelectViewController(int tabIndex, XViewController shownController = null)
		{
			if (this.selectedIndex == -1 || tabIndex != this.selectedIndex || shownController != null)
			{
				if (tabIndex < this.ChildControllers.Length)
				{
					var holder = this.controllerContentView;
					// Before ViewDidLoad the holder is null, and nothing changes, including
					// selectedIndex.
					if (holder != null)
					{
						var oldSelectedViewController = shownController ?? this.ChildControllers.ElementAtOrDefault(this.selectedIndex);
						// The index is stored before SelectedItemId is set, so if that raises the
						// selection event, the nested call sees an unchanged index and returns
						// early.
						this.selectedIndex = tabIndex;
						this.tabBar.BottomNavigationView.SelectedItemId = tabIndex;
						var selectedViewController = this.ChildControllers[this.selectedIndex];
						var selectedView = selectedViewController.View;
						// When the old and new controllers are the same, no disappearance
						// transition is started.
						var oldSelectedView = oldSelectedViewController != selectedViewController ? oldSelectedViewController?.View : null;
						if (oldSelectedView != null)
						{
							oldSelectedViewController.BeginAppearanceTransition(false, false);
						}
						// The view is swapped only when it is not already the holder's sole child.
						if (holder.ChildCount != 1 || holder.GetChildAt(0) != selectedView)
						{
							holder.RemoveAllViews();
							if (selectedView != null)
							{
								selectedViewController.BeginAppearanceTransition(true, false);
								holder.AddView(selectedView, new ViewGroup.LayoutParams(Sizing.Match, Sizing.Match));
								selectedViewController.EndAppearanceTransition();
							}
						}
						if (oldSelectedView != null)
						{
							// The old controller's disappearance ends after the new one has
							// appeared, bracketing the swap.
							oldSelectedViewController.EndAppearanceTransition();
						}
					}
				}
			}
		}

		private void TabBarItemSelected(object sender, NavigationItemSelectedEventArgs e)
		{
			this.SelectViewController(e.Item.ItemId);
		}
		private void TabBarItemReselected(object sender, NavigationItemReselectedEventArgs e)
		{
			this.SelectViewController(e.Item.ItemId);
		}

		public TabBarConfiguration TabBarConfiguration => this.tabBarConfiguration;

		public virtual IViewController[] Controllers
		{
			get => this.ChildControllers.ToArray();
			// A null value reaches SequenceEqual as a null source and throws; an element that is
			// not an XViewController makes the cast throw.
			set => this.SetControllers(value?.Select(c => (XViewController)c)?.ToArray(), animated: false);
		}

		public virtual int SelectedIndex
		{
			get => this.selectedIndex;
			set => this.SelectViewController(value);
		}

		public virtual IViewController SelectedController
		{
			get
			{
				var controllers = this.Controllers;
				return this.selectedIndex >= 0 && this.selectedIndex < controllers.Length ? controllers[this.selectedIndex] : null;
			}
			set
			{
				var controllers = this.Controllers;
				// Matching is by reference; a controller not among the children leaves the
				// selection unchanged.
				for (int i = 0; i < controllers.Length; i++)
				{
					if (controllers[i] == value)
					{
						this.SelectViewController(i);
						break;
					}
				}
			}
		}

		public void ConfigureTabBar(TabBarConfiguration configuration)
		{
			this.tabBarConfiguration = configuration ?? throw new ArgumentNullException(nameof(configuration));
			this.tabBar.ConfigureTabBar(configuration);
			// Tabs are rebuilt so existing items pick up the new configuration.
			this.BindTabs();
		}

		public event EventHandler<TabBarItemActionedEventArgs> TabBarItemActioned
		{
			// Subscriptions go straight to the tab bar's ItemActioned event.
			add => this.TabBar.ItemActioned += value;
			remove => this.TabBar.ItemActioned -= value;
		}

		public override string ToString() => $"<{this.GetType().FullName}, hash: {this.GetHashCode()}, title: '{this.Title}'>";
	}
}
