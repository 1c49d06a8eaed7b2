// Replacement for the support library's Android.Support.V7.Widget.Toolbar: a navigation icon puts a button child that raises NavigationClick.
using System;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public class Toolbar : ViewGroup
    {
        public class NavigationClickEventArgs : EventArgs
        {
        }

        private readonly AppCompatImageButton navigationButton;

        public Toolbar(Context context) : base(context)
        {
            navigationButton = new AppCompatImageButton(context);
            navigationButton.Clickable = true;
            navigationButton.Click += (sender, e) => NavigationClick?.Invoke(this, new NavigationClickEventArgs());
        }

        public event EventHandler<NavigationClickEventArgs> NavigationClick;

        public int ContentInsetStartWithNavigation { get; set; }

        public Drawable NavigationIcon
        {
            get => navigationButton.Drawable;
            set
            {
                navigationButton.SetImageDrawable(value);
                if (value == null)
                    RemoveView(navigationButton);
                else if (navigationButton.Parent == null)
                    AddView(navigationButton);
            }
        }

        /// <summary>
        /// Ignores both insets, where the support library's Toolbar applies them to its content
        /// layout.
        /// </summary>
        public void SetContentInsetsAbsolute(int contentInsetLeft, int contentInsetRight)
        {
        }

        /// <summary>
        /// Positions no children, unlike the support library's Toolbar.
        /// </summary>
        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }
}
