/*
 * Wraps an Android BottomNavigationView in a frame and drives it from a list of XTabBarItem
 * objects. Each added item becomes a menu item whose id and order equal its position in the list,
 * and the icon, badge and selection code all rely on that id-equals-index rule. After each menu
 * rebuild, selection or item state change, the code rebinds icons, label styling and badges and
 * reapplies DisableShiftMode; OnLayout then offsets icons and labels and aligns badges.
 * ConfigureTabBar must run before items are bound or the view is laid out, because those paths
 * read the configuration without a null check. Menu clicks are reported through ItemActioned,
 * whose handlers can veto a selection.
 */
namespace WelbeBex.Xplat.UI.Droid
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Android.App;
	using Android.Content;
	using Android.Content.Res;
	using Android.Graphics;
	using Android.Graphics.Drawables;
	using Android.Util;
	using Android.Views;
	using Android.Widget;
	using Serilog;
	using Java.Lang.Reflect;
	using static Android.Support.Design.Widget.BottomNavigationView;
	using SupportColor = Android.Support.V4.Content.ContextCompat;

	public class XTabBar : FrameLayout, IMenuItemOnMenuItemClickListener
	{
		private Android.Support.Design.Widget.BottomNavigationView nativeBar;

		private TabBarConfiguration configuration;

		/// <summary>
		/// Kept parallel to the native menu: entry i backs the menu item with id i.
		/// </summary>
		private readonly List<XTabBarItem> items = new List<XTabBarItem>();

		internal XTabBar(Context context)
			: base(context)
		{
			nativeBar = new Android.Support.Design.Widget.BottomNavigationView(context);
			// Selection and reselection both restyle badges and icons, because the native bar
			// redraws its item views on these events.
			nativeBar.NavigationItemSelected += TabSelected;
			nativeBar.NavigationItemReselected += TabReselected;

			AddView(nativeBar, Sizing.Match, Sizing.Match);
		}

		public Android.Support.Design.Widget.BottomNavigationView BottomNavigationView => nativeBar;

		/// <summary>
		/// While true, OnMenuItemClick raises no ItemActioned event and lets the click proceed, so
		/// selection made in code does not look like a user action.
		/// </summary>
		internal bool SuppressItemActionedEvent
		{
			get;
			set;
		}

		internal void ConfigureTabBar(TabBarConfiguration configuration)
		{
			this.configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));

			Background = (ColorDrawable)(configuration.BackgroundColour ?? Colour.Transparent);
			if (APILevel.AtLeast(APILevel.LOLLIPOP))
			{
				// The 8dp elevation shadow acts as the separator. Elevation exists only from API
				// 21, hence the level check.
				Elevation = configuration.ShowsSeparator ? DroidExtensions.dp(8) : 0;
			}
			// A null tint list shows icon bitmaps in their own colours, so the pre-tinted images
			// from BindIcon appear as drawn.
			nativeBar.ItemIconTintList = null;
			// These are the bar-wide label colours; BindChildViews may replace them per item.
			nativeBar.ItemTextColor = GetTabColorStateList(configuration.SelectedLabelColour, configuration.UnselectedLabelColour);
		}

		internal void ClearItems()
		{
			// Badges are views this class added inside the native item views, so they are removed
			// before the menu is cleared.
			var badges = nativeBar.FindDescendants<Badge>();
			foreach (var badge in badges)
			{
				((ViewGroup)badge.Parent).RemoveView(badge);
			}
			foreach (var item in items)
			{
				// Unsubscribing keeps state changes on old items from rebinding a bar that no
				// longer shows them.
				item.StateChanged -= ItemStateChanged;
			}
			// The count is captured before items is cleared, because the loop below still needs it
			// to reach every menu item.
			var itemsToClear = items.Count;
			items.Clear();
			for (int i = 0; i < itemsToClear; i++)
			{
				nativeBar.Menu.GetItem(i).SetOnMenuItemClickListener(null);
			}
			nativeBar.Menu.Clear();
			DisableShiftMode();
		}

		internal void AddItem(XTabBarItem item)
		{
			item.StateChanged += ItemStateChanged;
			items.Add(item);
			int index = items.Count - 1;
			// Both id and order are the list index, so the third item added gets id 2 and position
			// 2.
			var menuItem = nativeBar.Menu.Add(0, index, index, "");
			// A null title becomes an empty label.
			menuItem.SetTitle(item.Title ?? "");
			menuItem.SetOnMenuItemClickListener(this);
			// Every item is rebound, not only the new one, because the native bar can recreate its
			// item views when the menu changes.
			BindChildViews();
			DisableShiftMode();
		}

		#region Object Layout

		private void BindChildViews()
		{
			for (int i = 0; i < items.Count; i++)
			{
				var item = items[i];
				var menuItem = nativeBar.Menu.GetItem(i);
				// The native bar's first child is its menu view, and that view's child i is the
				// item view for menu item i.
				var itemView = (FrameLayout)((ViewGroup)nativeBar.GetChildAt(0)).GetChildAt(i);
				BindIcon(i, i == nativeBar.SelectedItemId);
				// Badges are TextViews too, so they are excluded to keep their own white text and
				// size.
				var textViews = itemView.FindDescendants<TextView>().Where(view => !(view is Badge));
				foreach (var textView in textViews)
				{
					// Per-item colours win; missing ones fall back to the configuration and then
					// to the black defaults of GetTabColorStateList.
					textView.SetTextColor(GetTabColorStateList(item.SelectedLabelColour ?? configuration.SelectedLabelColour, item.UnselectedLabelColour ?? configuration.UnselectedLabelColour));
					if (configuration.LabelFont != null)
					{
						textView.Typeface = configuration.LabelFont.Typeface;
						var fontSize = configuration.LabelFont.Size;
						// Sizes are set in dp or raw pixels by unit; any other unit goes through
						// the TextSize setter, which uses scaled pixels.
						switch (fontSize.Unit)
						{
							case FontSizeUnit.DeviceIndependentPixels:
								textView.SetTextSize(ComplexUnitType.Dip, fontSize.Value);
								break;
							case FontSizeUnit.ActualPixels:
								textView.SetTextSize(ComplexUnitType.Px, fontSize.Value);
								break;
							default:
								textView.TextSize = fontSize.Value;
								break;
						}
					}
				}
				// A badge is created once per item view and reused on later rebinds.
				var badge = itemView.FindDescendant<Badge>();
				if (badge == null)
				{
					badge = new Badge(Context);
					itemView.AddView(badge, Sizing.Wrap, Sizing.Wrap, config =>
					{
						config.Gravity = GravityFlags.Top;
						config.TopMargin = DroidExtensions.dp(3);
					});
				}
				badge.TabIndex = i;
				badge.Text = item.BadgeValue?.Trim();
				// Invisible rather than Gone, so a blank badge still takes part in layout.
				badge.Visibility = string.IsNullOrWhiteSpace(badge.Text) ? ViewStates.Invisible : ViewStates.Visible;
				// Set without animation, since this is a rebind rather than a user selection.
				NudgeBadge(badge, i == nativeBar.SelectedItemId, false);
			}
		}

		protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
		{
			// Base layout runs first so child positions and widths are known before the offsets
			// and badge placement below.
			base.OnLayout(changed, left, top, right, bottom);

			// Handle user vertical offsets
			if (configuration.IconVerticalOffset != 0)
			{
				var imageViews = nativeBar.FindDescendants<ImageView>();
				foreach (var imageView in imageViews)
				{
					// The configured offset is in dp and is converted on every layout pass.
					imageView.TranslationY = DroidExtensions.dp(configuration.IconVerticalOffset);
				}
			}
			if (configuration.LabelVerticalOffset != 0)
			{
				// Badges keep the offset that NudgeBadge gives them.
				var textViews = nativeBar.FindDescendants<TextView>().Where(view => !(view is Badge));
				foreach (var textView in textViews)
				{
					textView.TranslationY = DroidExtensions.dp(configuration.LabelVerticalOffset);
				}
			}

			// Handle badge alignment
			var badges = nativeBar.FindDescendants<Badge>();
			foreach (var badge in badges)
			{
				// Each badge is placed at the right edge of the rightmost icon in its item view,
				// pulled 3dp back to overlap it.
				float maxX = 0;
				int maxWidth = 0;
				var container = ((ViewGroup)badge.Parent);
				for (int i = 0; i < container.ChildCount; i++)
				{
					if (container.GetChildAt(i) is ImageView imageView)
					{
						maxX = Math.Max(maxX, imageView.GetX());
						maxWidth = Math.Max(maxWidth, imageView.Width);
					}
				}
				// Example with density 3: an icon at x 60 and 72px wide gives 60 + 72 - 9 = 123.
				badge.TranslationX = maxX + maxWidth - DroidExtensions.dp(3);
				// A badge that would pass the item's right edge is clamped; a 60px badge in a
				// 170px item gives 183 > 170, so TranslationX becomes 110.
				if (badge.Width + badge.TranslationX > container.Width)
				{
					badge.TranslationX = container.Width - badge.Width;
				}
			}
		}

		private void TabSelected(object sender, NavigationItemSelectedEventArgs e)
		{
			var badges = nativeBar.FindDescendants<Badge>();
			foreach (var badge in badges)
			{
				// The badge whose TabIndex matches the chosen item id sits level, and all others
				// drop 2dp, animated.
				var selected = badge.TabIndex == e.Item.ItemId;
				e.Item.SetTitle(e.Item.TitleFormatted);
				NudgeBadge(badge, selected, true);
			}
			DisableShiftMode();
			// The chosen item gets its selected icon and every other item its normal one.
			BindIcon(e.Item.ItemId, true);
		}
		private void TabReselected(object sender, NavigationItemReselectedEventArgs e)
		{
			var badges = nativeBar.FindDescendants<Badge>();
			foreach (var badge in badges)
			{
				var selected = badge.TabIndex == e.Item.ItemId;
				e.Item.SetTitle(e.Item.TitleFormatted);
				NudgeBadge(badge, selected, true);
			}
			DisableShiftMode();
			BindIcon(e.Item.ItemId, true);
		}

		private void BindIcon(int index, bool selected)
		{
			// Walks the menu and the items list in parallel, relying on their lengths and order
			// matching.
			for (int i = 0; i < nativeBar.Menu.Size(); i++)
			{
				var item = items[i];
				var nativeItem = nativeBar.Menu.GetItem(i);
				Image image = null;

				if (i == index && selected)
				{
					// The selected image falls back to the normal image and is tinted with the
					// selected colour if one is configured.
					image = item.SelectedImage ?? item.Image;
					if (configuration.SelectedIconColour != null) image = image?.TintedImage(configuration.SelectedIconColour.Value);
				}

				// Unselected items, and a selected item with no image at all, use the normal image
				// and the unselected tint.
				if (image == null)
				{
					image = item.Image;
					if (configuration.UnselectedIconColour != null) image = image?.TintedImage(configuration.UnselectedIconColour.Value);
				}

				nativeItem.SetIcon((BitmapDrawable)image);
			}
		}

		private void NudgeBadge(Badge badge, bool isSelected, bool animated)
		{
			// Unselected badges sit 2dp lower than the selected one; the animated move takes
			// 100ms.
			var verticalOffset = isSelected ? 0 : DroidExtensions.dp(2);
			if (animated)
			{
				badge.Animate().SetDuration(100).TranslationY(verticalOffset);
			}
			else
			{
				badge.TranslationY = verticalOffset;
			}
		}

		#endregion // Object Layout

		#region State Updates

		private void ItemStateChanged(object sender, XBarItem.StateChangedEventArgs e)
		{
			var item = (XTabBarItem)e.BarItem;
			// FindIndex compares references, and the index is also the menu item id. An item not
			// in the list gives -1, FindItem returns null, and only the full rebind below runs.
			var index = items.FindIndex(i => i == item);
			var nativeItem = nativeBar.Menu.FindItem(index);
			if (nativeItem != null)
			{
				BindIcon(nativeItem.ItemId, nativeItem.ItemId == nativeBar.SelectedItemId);
				nativeItem.SetTitle(item.Title);
			}
			BindChildViews();
			DisableShiftMode();
			nativeBar.RequestLayout();
		}

		#endregion // State Updates

		#region Misc

		/// <summary>
		/// Maps the checked state to the selected colour and every other state to the unselected
		/// colour; the first matching row wins, so the checked row comes first.
		/// </summary>
		private ColorStateList GetTabColorStateList(Colour? selected, Colour? unselected)
		{
			selected = selected ?? Colour.Black;
			// Defaults: black when selected and half-alpha black when not.
			unselected = unselected ?? Colour.Black.WithAlpha(0.5);
			var states = new int[][]
			{
				new int[] { Android.Resource.Attribute.StateChecked },
				new int[] { -Android.Resource.Attribute.StateChecked },
			};
			var colors = new int[]
			{
				(Color)selected.Value,
				(Color)unselected.Value,
			};
			return new ColorStateList(states, colors);
		}

		private void DisableShiftMode()
		{
			// Source: https://stackoverflow.com/questions/40699140/how-to-disable-fixed-mode-for-bottomnavigationview
			var menuView = (ViewGroup)nativeBar.GetChildAt(0);
			try
			{
				// Set 'shiftingMode' to false
				var shiftingModeField = menuView.Class.GetDeclaredField("mShiftingMode");
				shiftingModeField.Accessible = true;
				shiftingModeField.SetBoolean(menuView, false);
				// Accessibility is turned back off after each reflective call.
				shiftingModeField.Accessible = false;

				// Call 'setShiftingMode(false)' on each child item
				for (int i = 0; i < menuView.ChildCount; i++)
				{
					var view = menuView.GetChildAt(i);

					var setShiftingModeMethod = view.Class.GetDeclaredMethod("setShiftingMode", Java.Lang.Boolean.Type);
					setShiftingModeMethod.Accessible = true;
					setShiftingModeMethod.Invoke(view, false);
					setShiftingModeMethod.Accessible = false;

					// Set the checked value of each item again: only the selected tab is checked.
					var setCheckedMethod = view.Class.GetDeclaredMethod("setChecked", Java.Lang.Boolean.Type);
					setCheckedMethod.Accessible = true;
					// Comparing the child index with SelectedItemId relies on item ids equalling
					// positions.
					setCheckedMethod.Invoke(view, i == nativeBar.SelectedItemId);
					setCheckedMethod.Accessible = false;
				}
			}
			catch (Exception e)
			{
				Log.Error(e, "Unable to disable shift mode in ");
			}
		}

		#endregion // Misc

		#region Events

		internal event EventHandler<TabBarItemActionedEventArgs> ItemActioned;

		/// <summary>
		/// Raises ItemActioned with the clicked item id. A handler setting PreventSelection makes
		/// this return true, which tells the menu the click was consumed.
		/// </summary>
		public bool OnMenuItemClick(IMenuItem item)
		{
			if (!SuppressItemActionedEvent)
			{
				var args = new TabBarItemActionedEventArgs(item.ItemId, false);
				ItemActioned?.Invoke(this, args);
				return args.PreventSelection;
			}
			return false;
		}

		#endregion // Events

		/// <summary>
		/// Pill-shaped badge with a fixed background colour; TabIndex records which item it belongs
		/// to.
		/// </summary>
		private class Badge : TextView
		{
			public int TabIndex;

			public Badge(Context context)
				: base(context)
			{
				float cornerRadius = DroidExtensions.dp(10);
				// The eight radii are the x and y radius of each of the four corners, all 10dp.
				var drawable = new ShapeDrawable(new Android.Graphics.Drawables.Shapes.RoundRectShape(new float[] { cornerRadius, cornerRadius, cornerRadius, cornerRadius, cornerRadius, cornerRadius, cornerRadius, cornerRadius }, null, null));
				drawable.Paint.Color = Color.ParseColor("#F44336");
				SetBackgroundDrawable(drawable);
				// Horizontal padding and the 20dp minimum width keep one-character badges round.
				SetPadding(DroidExtensions.dp(5), 0, DroidExtensions.dp(5), DroidExtensions.dp(1));
				SetTextColor(Color.White);
				SetMinWidth(DroidExtensions.dp(20));
				Gravity = GravityFlags.Center;
				Typeface = Typeface.Create("sans-serif", TypefaceStyle.Normal);
				TextSize = 14f;
			}
		}
	}
}
