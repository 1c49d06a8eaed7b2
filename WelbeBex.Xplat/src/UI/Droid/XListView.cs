/*
 * RecyclerView that shows a header, titled sections of rows and a footer supplied by an
 * IListViewBinder. BinderAdapter flattens these into a cached list of item types, one per adapter
 * position, and turns positions into section and row paths by walking that list. The binder
 * creates, binds and sizes the section header and row views, while the header and footer views are
 * moved into container slots. The cache is dropped by NotifyDataChanged and by the HeaderView and
 * FooterView setters, and the adapter can only be set through Binder. Row separators are an item
 * decoration that HideRowSeparators adds or removes.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Views;

using AndroidView = Android.Views.View;
using AndroidRecyclerView = Android.Support.V7.Widget.RecyclerView;
using AndroidFrameLayout = Android.Widget.FrameLayout;

namespace WelbeBex.Xplat.UI.Droid {
	public class XListView : AndroidRecyclerView, IListView
	{
		private IView headerView;
		private IView footerView;
		/// <summary>
		/// Null exactly when separators are hidden; HideRowSeparators reads this field directly.
		/// </summary>
		private Separator separator;

		#region Internal Nested Types
		class BinderAdapter : AndroidRecyclerView.Adapter
		{
			enum ItemType : int
			{
				Header,
				SectionHeader,
				Row,
				Footer,
			}

			class TypedViewHolder<TView> : AndroidRecyclerView.ViewHolder where TView : AndroidView
			{
				public TypedViewHolder (XContainerView container) : base (container)
				{
				}

				public new TView View {
					get;
					set;
				}
			}


			/// <summary>
			/// Weak, so the adapter does not keep the list view alive; GetListView gives null once
			/// it is collected.
			/// </summary>
			private WeakReference<XListView> listViewRef;
			private IListViewBinder binder;
			/// <summary>
			/// Cache of one ItemType per adapter position; null means it is rebuilt from the binder
			/// on next use.
			/// </summary>
			private List<ItemType> itemTypes;

			public BinderAdapter (XListView listView, IListViewBinder binder)
			{
				listViewRef = new WeakReference<XListView> (listView);
				this.binder = binder;
			}

			public IListViewBinder Binder { get { return binder; } }

			List<ItemType> ItemTypes {
				get {
					if (itemTypes == null) {
						itemTypes = new List<ItemType> ();
						var listView = GetListView ();
						if (listView.HeaderView != null)
							itemTypes.Add (ItemType.Header);
						// With a header, sections of 2 and 1 rows and a footer, the list is
						// Header, SectionHeader, Row, Row, SectionHeader, Row, Footer, so
						// ItemCount is 7.
						for (var section = 0; section < binder.GetSectionCount (); section++) {
							itemTypes.Add (ItemType.SectionHeader);
							for (var row = 0; row < binder.GetRowCount (section); row++) {
								itemTypes.Add (ItemType.Row);
							}
						}
						if (listView.FooterView != null)
							itemTypes.Add (ItemType.Footer);
					}
					return itemTypes;
				}
			}

			/// <summary>
			/// Reflects the cached list, so changes to the binder's counts appear only after
			/// NotifyDataChanged clears the cache.
			/// </summary>
			public override int ItemCount {
				get { return ItemTypes.Count; }
			}

			public void NotifyDataChanged ()
			{
				itemTypes = null;
				NotifyDataSetChanged ();
			}

			XListView GetListView ()
			{
				XListView result;
				listViewRef.TryGetTarget (out result);
				return result;
			}

			internal RowPath RowPathFromPosition (int position)
			{
				var section = -1;
				var row = -1;
				// Walks from the start up to position, counting section headers and rows within
				// the current section, where -1 means none seen yet. In the seven-item example,
				// position 3 gives section 0 row 1, position 4 gives section 1 row -1, the header
				// gives -1, -1, and the footer gives the same path as the item before it. Each
				// call is linear in position.
				for (var i = 0; i <= position; i++) {
					if (ItemTypes [i] == ItemType.SectionHeader) {
						section++;
						row = -1;
					} else if (ItemTypes [i] == ItemType.Row) {
						row++;
					}
				}
				return new RowPath (section, row);
			}

			/// <summary>
			/// Replays the same walk and stops at the first position whose running path equals the
			/// requested one, or gives -1 when no position has that path.
			/// </summary>
			internal int PositionFromRowPath (RowPath rowPath)
			{
				var position = -1;
				var current = RowPath.Empty;
				foreach (var t in ItemTypes) {
					position++;
					if (t == ItemType.SectionHeader) {
						current.Section++;
						current.Row = -1;
					} else if (t == ItemType.Row) {
						current.Row++;
					}
					if (current == rowPath)
						return position;
				}
				return -1;
			}

			public override int GetItemViewType (int position)
			{
				// The enum value doubles as the view type, so header, section header, row and
				// footer holders are never recycled into each other.
				return (int)ItemTypes [position];
			}

			public override AndroidRecyclerView.ViewHolder OnCreateViewHolder (ViewGroup parent, int viewType)
			{
				var listView = GetListView ();
				var container = new XContainerView (parent.Context) {
					LayoutParameters = new ViewGroup.LayoutParams (ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent)
				};
				AndroidRecyclerView.ViewHolder holder = null;

				switch ((ItemType)viewType) {
					case ItemType.Row:
						holder = new TypedViewHolder<XListViewRow> (container);
						// Reads AdapterPosition at click time rather than capturing a position,
						// because the holder is rebound to other positions as it is recycled.
						container.Click += (sender, e) => OnClick (holder.AdapterPosition);
						break;

					case ItemType.SectionHeader:
						holder = new TypedViewHolder<XListViewSectionHeader> (container);
						break;

					case ItemType.Header:
						if (listView.HeaderView != null) {
							if (container.ChildCount == 0) {
								AndroidView headerView = ((AndroidView)listView.HeaderView);
								// An Android view can have only one parent, so the single header
								// view is detached from any earlier slot before it is added here.
								if(headerView.Parent != null && headerView.Parent != container)
									((ViewGroup)headerView.Parent).RemoveView (headerView);
								// Uses the header's own height, or matches the parent when it
								// has no layout params.
								container.AddView (headerView, Sizing.Match, headerView.LayoutParameters?.Height ?? Sizing.Match);
							}
						}
						holder = new TypedViewHolder<AndroidView> (container);
						break;

					case ItemType.Footer:
						if (listView.FooterView != null) {
							if (container.ChildCount == 0) {
								AndroidView footerView = ((AndroidView)listView.FooterView);
								if(footerView.Parent != null && footerView.Parent != container)
									((ViewGroup)footerView.Parent).RemoveView (footerView);
								container.AddView (footerView, Sizing.Match, footerView.LayoutParameters?.Height ?? Sizing.Match);
							}
						}
						holder = new TypedViewHolder<AndroidView> (container);
						break;
				}

				return holder;
			}

			public override void OnBindViewHolder (AndroidRecyclerView.ViewHolder holder, int position)
			{
				var rowPath = RowPathFromPosition (position);

				AndroidView view = null;
				var height = 0;

				switch (ItemTypes[position]) {
					case ItemType.SectionHeader:
						var sectionHeaderHolder = holder as TypedViewHolder<XListViewSectionHeader>;
						// A holder creates its content view once, on first bind, and later binds
						// reuse it; a null section header is tolerated and its binding skipped.
						if (sectionHeaderHolder.View == null) {
							var sectionHeader = (XListViewSectionHeader)Binder?.CreateSectionHeaderWithTypeCheck (typeof (XListViewSectionHeader), rowPath.Section);
							if(sectionHeader!=null)
								(sectionHeaderHolder.ItemView as XContainerView).AddView(sectionHeader, Sizing.Match, Sizing.Match);
							sectionHeaderHolder.View = sectionHeader;
						}

						if(sectionHeaderHolder.View != null)
							binder.BindSectionHeader (rowPath.Section, sectionHeaderHolder.View);
						// The height is read even when no section header view exists, but it is
						// applied only when a view is present.
						height = binder.GetSectionHeaderHeight (rowPath.Section);
						view = sectionHeaderHolder.View;
						break;

					case ItemType.Row:
						var rowHolder = holder as TypedViewHolder<XListViewRow>;
						if (rowHolder.View == null) {
							var row = (XListViewRow)binder.CreateRowWithTypeCheck (typeof (XListViewRow), rowPath);
							(rowHolder.ItemView as XContainerView).AddView(row, Sizing.Match, Sizing.Match);
							rowHolder.View = row;
						}
						binder.BindRow (rowPath, rowHolder.View);
						height = binder.GetRowHeight (rowPath);
						view = rowHolder.View;
						break;

					case ItemType.Header:
					case ItemType.Footer:
						// A recycled holder may still hold an earlier header or footer, so the
						// current one takes its place.
						var slotView = (AndroidView)(ItemTypes [position] == ItemType.Header ? GetListView ().HeaderView : GetListView ().FooterView);
						var slot = (XContainerView)holder.ItemView;
						if (slot.GetChildAt (0) != slotView) {
							slot.RemoveAllViews ();
							(slotView.Parent as ViewGroup)?.RemoveView (slotView);
							slot.AddView (slotView, Sizing.Match, slotView.LayoutParameters?.Height ?? Sizing.Match);
						}
						break;
				}

				// Header and footer leave height at 0 and view null, so their slots keep the size
				// set when they were added.
				height = height.dp ();

				if (view != null) {
					// A binder height of 0 always replaces the layout parameters, collapsing the
					// item; other heights replace them only when the view's current height
					// differs.
					if (height == 0 || view.Height != height) {
						holder.ItemView.LayoutParameters = new AndroidRecyclerView.LayoutParams (AndroidRecyclerView.LayoutParams.MatchParent, height);
					}
				}
			}

			void OnClick (int position)
			{
				var rowPath = RowPathFromPosition (position);
				// A path with row -1 belongs to a section header or the header and is not passed
				// to the binder.
				if (rowPath.Row >= 0)
					binder.OnRowActioned (rowPath);
			}
		}

		class Separator : ItemDecoration {
			private ColorDrawable separator;
			const int separatorHeight = 1;

			public Separator (Context context)
			{
				separator = Colour.FromRGB (190, 190, 190);
			}

			public Colour Colour {
				get {
					return separator.Color;
				}
				set {
					separator.Color = value;
				}
			}

			public override void OnDraw (Canvas canvas, AndroidRecyclerView parent, AndroidRecyclerView.State state)
			{
				int left = parent.PaddingLeft;
				int right = parent.Width - parent.PaddingRight;

				var childCount = parent.ChildCount;
				for (int i = 0; i < childCount; i++) {
					var child = parent.GetChildAt (i);
					var lp = (AndroidRecyclerView.LayoutParams)child.LayoutParameters;
					// Each line is drawn just below the child's bottom margin, one pixel high,
					// spanning the list's padded width.
					int top = child.Bottom + lp.BottomMargin;
					int bottom = top + separatorHeight;
					separator.SetBounds (left, top, right, bottom);
					separator.Draw (canvas);
				}
			}

			public override void GetItemOffsets (Rect outRect, AndroidView view, AndroidRecyclerView parent, AndroidRecyclerView.State state)
			{
				base.GetItemOffsets (outRect, view, parent, state);
				// Reserves one pixel above every item, leaving a gap that the line drawn below the
				// previous item fills.
				outRect.Top = separatorHeight;
			}
		}
		#endregion

		// MARK: Constructors

		public XListView (Context context) : base (context)
		{
			VerticalScrollBarEnabled = true;
			HorizontalScrollBarEnabled = false;
			HasFixedSize = true;
			// Setting this to false here installs the default separator.
			HideRowSeparators = false;
			SetLayoutManager (new LinearLayoutManager (context));
		}

		// MARK: Member Variables

		public float WidthFloat { get { return Width; } }
		public float HeightFloat { get { return Height; } }
		public IListViewBinder Binder {
			get { return ((BinderAdapter)GetAdapter ())?.Binder; }
			// Each assignment creates a new adapter with an empty type cache; the getter gives
			// null before any binder is set.
			set { base.SetAdapter (new BinderAdapter (this, value)); }
		}
		public Colour BackgroundColour {
			get {
				return (Background as Android.Graphics.Drawables.ColorDrawable) ?? Colour.Transparent;
			}
			set {
				Background = value;
			}
		}

		public bool HideRowSeparators {
			get { return separator == null; }
			set {
				// Showing creates a fresh Separator with the default grey, so a colour set before
				// hiding is not kept; repeating the current value changes nothing.
				if (!value && separator == null) {
					separator = new Separator(Context);
					AddItemDecoration (separator);
				}
				else if (value && separator != null)
				{
					RemoveItemDecoration(separator);
					separator = null;
				}
			}
		}

		public Colour RowSeparatorColour {
			// Reads Transparent while hidden, and writes are dropped until separators are shown.
			get { return separator?.Colour ?? Colour.Transparent; }
			set {
				if(separator != null)
					separator.Colour = value;
			}
		}

		public List<IListViewRow> VisibleRows
		{
			get
			{
				var visible = new List<IListViewRow>();
				// Collects every XListViewRow currently attached below this view, in the order
				// FindDescendants returns them.
				this.FindDescendants<XListViewRow>().ForEach(row =>
				{
					visible.Add(row);
				});
				return visible;
			}
		}
		
		public IView HeaderView
		{
			get { return headerView; }
			set
			{
				// Rebuilding the cache adds or removes the header position and shifts every later
				// position by one.
				headerView = value;
				((BinderAdapter) GetAdapter())?.NotifyDataChanged();
			}
		}
		public IView FooterView
		{
			get { return footerView; }
			set
			{
				footerView = value;
				((BinderAdapter) GetAdapter())?.NotifyDataChanged();
			}
		}

		public bool IsHidden {
			get { return Visibility != Android.Views.ViewStates.Visible; }
			set { Visibility = value ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible; }
		}

		// MARK: Member Functions

		public virtual void NotifyDataChanged ()
		{
			((BinderAdapter)GetAdapter())?.NotifyDataChanged ();
		}

		public IListViewRow GetRowAtPath (RowPath rowPath)
		{
			// Returns null when the path matches no position or when the layout manager has no
			// view laid out for it, such as an off-screen row.
			var position = ((BinderAdapter)(GetAdapter()))?.PositionFromRowPath (rowPath) ?? -1;
			if (position >= 0) {
				var view = GetLayoutManager ().FindViewByPosition (position);
				if (view is IListViewRow)
					return (IListViewRow)view;
				// Rows sit inside container slots, so the first child of a FrameLayout item view
				// is returned as the row.
				var frameLayout = view as AndroidFrameLayout;
				if (frameLayout != null && frameLayout.ChildCount > 0) {
					return frameLayout.GetChildAt (0) as IListViewRow;
				}
			}
			return null;
		}

		public virtual void ConfigureDefaults ()
		{
		}

		public override void SetAdapter (AndroidRecyclerView.Adapter adapter) {
			// The internals keep track of the built in adapter, and if it's ever changed bad things will happen,
			// so just trap that right now… probably this could actually be fixable, if necessary.
			throw new InvalidOperationException ("This RecyclerView implementation doesn't support calling SetAdapter() - please use the Binder property instead.");
		}

		public RowPath RowPathFromPosition (int position)
		{
			// Without an adapter, positions map to RowPath.Empty and paths map to -1.
			return ((BinderAdapter)GetAdapter ())?.RowPathFromPosition (position) ?? RowPath.Empty;
		}

		public int PositionFromRowPath (RowPath rowPath)
		{
			return ((BinderAdapter)GetAdapter ())?.PositionFromRowPath (rowPath) ?? -1;
		}

		int IView.Width { get { return Width; } }
		int IView.Height { get { return Height; } }
	}
}
