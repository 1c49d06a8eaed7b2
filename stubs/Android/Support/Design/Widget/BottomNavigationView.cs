// Replacement for the design library's Android.Support.Design.Widget.BottomNavigationView: a menu view of item views that select their menu item.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Java.Lang;

namespace Android.Support.Design.Widget
{
    public class BottomNavigationView : FrameLayout
    {
        public class NavigationItemSelectedEventArgs : EventArgs
        {
            public NavigationItemSelectedEventArgs(IMenuItem item)
            {
                Item = item;
            }

            public IMenuItem Item { get; }
        }

        public class NavigationItemReselectedEventArgs : EventArgs
        {
            public NavigationItemReselectedEventArgs(IMenuItem item)
            {
                Item = item;
            }

            public IMenuItem Item { get; }
        }

        private class NavigationMenu : Java.Lang.Object, IMenu
        {
            private readonly List<NavigationMenuItem> items = new List<NavigationMenuItem>();
            private readonly BottomNavigationView navigationView;

            public NavigationMenu(BottomNavigationView navigationView)
            {
                this.navigationView = navigationView;
            }

            public IMenuItem Add(int groupId, int itemId, int order, ICharSequence title)
            {
                // Any number of items is accepted here, whereas the design library's menu throws
                // once a sixth item is added.
                var item = new NavigationMenuItem(navigationView, itemId);
                item.SetTitle(title);
                items.Add(item);
                navigationView.menuView.AddView(item.ItemView);
                return item;
            }

            public IMenuItem GetItem(int index)
            {
                return items[index];
            }

            public IMenuItem FindItem(int id)
            {
                return items.Find(item => item.ItemId == id);
            }

            public void Clear()
            {
                items.Clear();
                navigationView.menuView.RemoveAllViews();
            }

            public int Size()
            {
                return items.Count;
            }
        }

        private class NavigationMenuItem : Java.Lang.Object, IMenuItem
        {
            private readonly ImageView iconView;
            private readonly TextView titleView;
            private IMenuItemOnMenuItemClickListener clickListener;

            public NavigationMenuItem(BottomNavigationView navigationView, int itemId)
            {
                ItemId = itemId;
                ItemView = new FrameLayout(navigationView.Context);
                iconView = new ImageView(navigationView.Context);
                titleView = new TextView(navigationView.Context);
                ItemView.AddView(iconView);
                ItemView.AddView(titleView);
                ItemView.Clickable = true;
                ItemView.Click += (sender, e) =>
                {
                    if (clickListener?.OnMenuItemClick(this) != true)
                        navigationView.Select(this);
                };
            }

            public FrameLayout ItemView { get; }

            public int ItemId { get; }

            public ICharSequence TitleFormatted { get; private set; }

            public IMenuItem SetTitle(ICharSequence title)
            {
                TitleFormatted = title;
                titleView.Text = title?.ToString();
                return this;
            }

            public IMenuItem SetIcon(Drawable icon)
            {
                iconView.SetImageDrawable(icon);
                return this;
            }

            public IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener menuItemClickListener)
            {
                clickListener = menuItemClickListener;
                return this;
            }
        }

        private readonly FrameLayout menuView;
        private readonly NavigationMenu menu;
        private int selectedItemId;

        public BottomNavigationView(Context context) : base(context)
        {
            menuView = new FrameLayout(context);
            menu = new NavigationMenu(this);
            AddView(menuView);
        }

        public event EventHandler<NavigationItemSelectedEventArgs> NavigationItemSelected;

        public event EventHandler<NavigationItemReselectedEventArgs> NavigationItemReselected;

        public IMenu Menu => menu;

        /// <summary>
        /// Only stored in this stub, like ItemTextColor; the design library tints every item's icon
        /// and colours every title with these.
        /// </summary>
        public ColorStateList ItemIconTintList { get; set; }

        public ColorStateList ItemTextColor { get; set; }

        public int SelectedItemId
        {
            get => selectedItemId;
            set
            {
                var item = menu.FindItem(value);
                if (item != null)
                    Select(item);
            }
        }

        private void Select(IMenuItem item)
        {
            if (item.ItemId == selectedItemId)
            {
                NavigationItemReselected?.Invoke(this, new NavigationItemReselectedEventArgs(item));
                return;
            }
            selectedItemId = item.ItemId;
            NavigationItemSelected?.Invoke(this, new NavigationItemSelectedEventArgs(item));
        }
    }
}
