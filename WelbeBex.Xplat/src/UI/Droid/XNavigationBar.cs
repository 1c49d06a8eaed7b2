/*
 * Implements a navigation bar on a support Toolbar. It keeps a stack of navigation items and draws
 * only the top one: a left and a right bar button (image, text or custom view), a title label or
 * custom title view, and a back arrow when more than one item is stacked and no left button is
 * shown. Push and pop consult the Should delegates, change the stack, subscribe or unsubscribe the
 * item's change events, redraw through RefreshViews and then call the Did delegates. Change events
 * from items and bar buttons redraw the bar only when they concern the top item. Configure has to
 * run before any refresh with a non-empty stack, because RefreshViews reads the stored
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace WelbeBex.Xplat.UI.Droid
{
    public class XNavigationBar : Toolbar
    {
        /// <summary>
        /// Supplies the tint, title font and colour, back image, separator and background.
        /// Configure sets it, and every non-empty refresh reads it.
        /// </summary>
        private NavigationBarConfiguration configuration;

        private LinearLayout layout;

        /// <summary>
        /// Each holder stacks an image button, a text button and a custom-view frame in the same
        /// place; RefreshViews leaves at most one of them visible.
        /// </summary>
        private FrameLayout leftButtonHolder;
        private XImageButton leftImageButton;
        private XLabel leftTextButton;
        private FrameLayout leftCustomViewHolder;

        private XContainerView titleHolder;
        private XLabel titleLabel;
        /// <summary>
        /// Chooses between centring the title on the whole bar and a left-aligned title with a
        /// minimum inset.
        /// </summary>
        private bool titleCenterAligned;

        private FrameLayout rightButtonHolder;
        private XImageButton rightImageButton;
        private XLabel rightTextButton;
        private FrameLayout rightCustomViewHolder;

        /// <summary>
        /// The navigation stack, bottom first; the last entry is the top item that the bar draws.
        /// </summary>
        private readonly List<XNavigationItem> items = new List<XNavigationItem>();

        /// <summary>
        /// 16dp, used as the buttons' horizontal padding, the margin beside custom button views and
        /// the minimum title inset.
        /// </summary>
        private readonly int buttonPadding = DroidExtensions.dp(16);

        #region Interface compatibility

        /// <summary>
        /// These hooks are optional. A null Should delegate counts as approval, and the Did
        /// delegates fire only after the stack and the views have changed.
        /// </summary>
        internal Func<XNavigationBar, XNavigationItem, bool> ShouldPushItem;
        internal Action<XNavigationBar, XNavigationItem> DidPushItem;

        internal Func<XNavigationBar, XNavigationItem, bool> ShouldPopItem;
        internal Action<XNavigationBar, XNavigationItem> DidPopItem;

        #endregion

        #region Initialization

        internal XNavigationBar(Context context) : base(context)
        {
            // Remove padding from toolbar itself
            SetContentInsetsAbsolute(0, 0);
            // Also removes the extra start inset the toolbar adds after a navigation icon, so the
            // layout follows the back arrow directly.
            ContentInsetStartWithNavigation = 0;

            this.layout = new LinearLayout(context);
            // One horizontal layout fills the toolbar and holds the left holder, the title and the
            // right holder from left to right. The toolbar's own navigation button sits before it.
            this.AddView(this.layout, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));

            this.leftButtonHolder = new FrameLayout(this.Context);
            this.layout.AddView(this.leftButtonHolder, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent, 0));

            this.leftImageButton = new XImageButton(this.Context);
            this.leftImageButton.SetPadding(this.buttonPadding, 0, this.buttonPadding, 0);
            this.leftImageButton.Actioned += this.LeftButtonActioned;
            this.leftButtonHolder.AddView(this.leftImageButton, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, GravityFlags.CenterVertical));

            this.leftTextButton = new XLabel(this.Context);
            this.leftTextButton.SetPadding(this.buttonPadding, 0, this.buttonPadding, 0);
            this.leftTextButton.Font = new Font(Typeface.Default, 20);
            this.leftTextButton.VerticalGravity = VerticalGravity.Middle;
            // The text button uses the plain Click event and the image button raises Actioned, but
            // both go to the same handler.
            this.leftTextButton.Click += this.LeftButtonActioned;
            this.leftButtonHolder.AddView(this.leftTextButton, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, GravityFlags.CenterVertical));

            this.leftCustomViewHolder = new FrameLayout(this.Context);
            this.leftButtonHolder.AddView(this.leftCustomViewHolder, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, GravityFlags.CenterVertical));

            this.titleHolder = new XContainerView(context);
            // Width 0 with weight 1 gives the title whatever width is left between the two button
            // holders.
            this.layout.AddView(this.titleHolder, new LinearLayout.LayoutParams(0, ViewGroup.LayoutParams.MatchParent, 1));

            this.titleLabel = new XLabel(context);
            this.titleLabel.VerticalGravity = VerticalGravity.Middle;
            this.titleLabel.Font = new Font(Typeface.Create("sans-serif-medium", TypefaceStyle.Normal), 20);
            this.titleLabel.TextColour = Colour.Black;
            this.titleHolder.AddView(this.titleLabel, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));

            this.rightButtonHolder = new FrameLayout(this.Context);
            this.layout.AddView(this.rightButtonHolder, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent, 0));

            this.rightImageButton = new XImageButton(this.Context);
            this.rightImageButton.SetPadding(this.buttonPadding, 0, this.buttonPadding, 0);
            this.rightImageButton.Actioned += this.RightButtonActioned;
            this.rightButtonHolder.AddView(this.rightImageButton, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, GravityFlags.CenterVertical));

            this.rightTextButton = new XLabel(this.Context);
            this.rightTextButton.SetPadding(this.buttonPadding, 0, this.buttonPadding, 0);
            this.rightTextButton.Font = new Font(Typeface.Default, 20);
            this.rightTextButton.VerticalGravity = VerticalGravity.Middle;
            this.rightTextButton.Click += this.RightButtonActioned;
            this.rightButtonHolder.AddView(this.rightTextButton, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, GravityFlags.CenterVertical));

            this.rightCustomViewHolder = new FrameLayout(this.Context);
            this.rightButtonHolder.AddView(this.rightCustomViewHolder, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, GravityFlags.CenterVertical));

            // A tap on the toolbar's navigation (back) button pops the top item with animation.
            NavigationClick += this.BackButtonTapped;
        }

        #endregion

        #region NavigationController

        /// <summary>
        /// The getter returns a copy, so changing the returned array leaves the stack as it is.
        /// </summary>
        internal XNavigationItem[] Items
        {
            get
            {
                return items.ToArray();
            }
            set
            {
                // The setter replaces the whole stack. It unsubscribes every old item first,
                // treats null as an empty stack, subscribes the new items and redraws without
                // animation; the Should and Did delegates are not called here.
                UnbindListeners(items.ToArray());
                items.Clear();
                items.AddRange(value ?? new XNavigationItem[] { });
                BindListeners(items.ToArray());

                RefreshViews(false);
            }
        }

        /// <summary>
        /// Null when the stack is empty, which makes RefreshViews leave the views as they are.
        /// </summary>
        internal XNavigationItem TopItem
        {
            get
            {
                return items.LastOrDefault();
            }
        }

        public bool TitleCenterAligned
        {
            get
            {
                return this.titleCenterAligned;
            }
            set
            {
                this.titleCenterAligned = value;
                // Redraws at once so the title padding is recalculated for the new alignment.
                RefreshViews(false);
            }
        }

        internal void Configure(NavigationBarConfiguration configuration)
        {
            this.configuration = configuration;
            if (APILevel.AtLeast(APILevel.LOLLIPOP)) {
                // Elevation exists only from Lollipop on, so older versions get no separator
                // shadow; when shown, the shadow is 4dp.
                Elevation = this.configuration.ShowsSeparator ? DroidExtensions.dp(4) : 0;
            }

            // A null background colour becomes transparent.
            Background = (ColorDrawable)(this.configuration.BackgroundColour ?? Colour.Transparent);
            RefreshViews(false);
        }

        /// <summary>
        /// A refused push leaves the stack, the listeners and the views unchanged and skips
        /// DidPushItem. Subscribing happens before the redraw, so the item's later changes are
        /// already tracked when it appears.
        /// </summary>
        internal void PushNavigationItem(XNavigationItem item, bool animated)
        {
            var shouldPush = true;
            if(ShouldPushItem != null) {
                shouldPush = ShouldPushItem(this, item);
            }

            if(shouldPush) {
                items.Add(item);
                BindListeners(item);
                RefreshViews(animated);

                if(DidPushItem != null) {
                    DidPushItem(this, item);
                }
            }
        }

        /// <summary>
        /// Returns the removed item, or null when the stack is empty or ShouldPopItem refuses.
        /// Listeners are removed before the item leaves the stack, and the redraw then shows the
        /// item below it.
        /// </summary>
        internal XNavigationItem PopNavigationItem(bool animated)
        {
            var item = TopItem;
            if (item != null)
            {
                var shouldPop = true;
                if (ShouldPopItem != null)
                {
                    shouldPop = ShouldPopItem(this, item);
                }

                if (shouldPop)
                {
                    UnbindListeners(item);
                    items.Remove(item);
                    RefreshViews(animated);

                    if (DidPopItem != null)
                    {
                        DidPopItem(this, item);
                    }
                    return item;
                }
            }
            return null;
        }

        #endregion

        #region Event binders

        /// <summary>
        /// The params array lets one item or a whole stack be passed. Each item's StateChanged and
        /// the StateChanged of both its bar buttons are subscribed.
        /// </summary>
        private void BindListeners(params XNavigationItem[] items)
        {
            foreach (var item in items)
            {
                item.StateChanged += this.ItemStateChanged;
                // A bar button that is not an XBarButtonItem becomes null here and is skipped.
                BindBarButtonItemListeners(item.LeftBarButtonItem as XBarButtonItem);
                BindBarButtonItemListeners(item.RightBarButtonItem as XBarButtonItem);
            }
        }

        private void UnbindListeners(params XNavigationItem[] items)
        {
            foreach (var item in items)
            {
                item.StateChanged -= this.ItemStateChanged;
                UnbindBarButtonItemListeners(item.LeftBarButtonItem as XBarButtonItem);
                UnbindBarButtonItemListeners(item.RightBarButtonItem as XBarButtonItem);
            }
        }

        private void BindBarButtonItemListeners(XBarButtonItem item)
        {
            if (item != null)
            {
                // Removing first keeps a button that is bound again subscribed once.
                item.StateChanged -= this.BarButtonItemStateChanged;
                item.StateChanged += this.BarButtonItemStateChanged;
            }
        }

        private void UnbindBarButtonItemListeners(XBarButtonItem item)
        {
            if (item != null)
            {
                item.StateChanged -= this.BarButtonItemStateChanged;
            }
        }

        #endregion

        #region Event handlers

        private void ItemStateChanged(object sender, XNavigationItem.StateChangedEventArgs e)
        {
            // A bar button set after the item was pushed is bound here, so its changes redraw the
            // bar too.
            BindBarButtonItemListeners(e.NavigationItem.LeftBarButtonItem as XBarButtonItem);
            BindBarButtonItemListeners(e.NavigationItem.RightBarButtonItem as XBarButtonItem);
            // Only the top item is drawn, so a change to an item lower in the stack binds its
            // buttons but causes no redraw.
            if (ReferenceEquals(e.NavigationItem, TopItem))
            {
                RefreshViews(false);
            }
        }

        private void BarButtonItemStateChanged(object sender, XBarItem.StateChangedEventArgs e)
        {
            // Bar buttons stay subscribed while their item is anywhere in the stack, so events are
            // filtered down to the two buttons of the top item.
            if (ReferenceEquals(e.BarItem, TopItem.LeftBarButtonItem) || ReferenceEquals(e.BarItem, TopItem.RightBarButtonItem))
            {
                RefreshViews(false);
            }
        }

        private void LeftButtonActioned(object sender, EventArgs e)
        {
            // On an empty stack this passes null, and ButtonActioned then does nothing.
            ButtonActioned(TopItem?.LeftBarButtonItem as XBarButtonItem);
        }

        private void RightButtonActioned(object sender, EventArgs e)
        {
            ButtonActioned(TopItem?.RightBarButtonItem as XBarButtonItem);
        }

        private void ButtonActioned(XBarButtonItem item)
        {
            // Handlers run only for buttons without a custom view. The handler list is copied
            // first, so a handler that adds or removes handlers does not change the loop in
            // progress.
            if(item?.actionedHandlers != null && item.CustomView == null) {
                var handlers = new List<EventHandler>(item.actionedHandlers);
                handlers.ForEach(handler => handler(item, new EventArgs()));
            }
        }

        #endregion

        #region Views

        /// <summary>
        /// Rebuilds the bar from the top item in one pass: the back icon, the left holder, the
        /// title, the right holder, and finally the title padding worked out from the measured
        /// button widths.
        /// </summary>
        public void RefreshViews(bool animated)
        {
            Action refresh = () =>
            {
                var topItem = TopItem;
                if (topItem != null)
                {
                    var tintColour = configuration.ButtonTintColour;

                    // A button counts as shown if it has an image, a title that is not blank, or a
                    // custom view; a whitespace-only title with nothing else hides it.
                    bool showsLeftButtonItem = topItem.LeftBarButtonItem?.Image != null || !string.IsNullOrWhiteSpace(topItem.LeftBarButtonItem?.Title) || topItem.LeftBarButtonItem?.CustomView != null;
                    bool showsRightButtonItem = topItem.RightBarButtonItem?.Image != null || !string.IsNullOrWhiteSpace(topItem.RightBarButtonItem?.Title) || topItem.RightBarButtonItem?.CustomView != null;

                    // The back arrow appears only when no left button is shown and at least one
                    // item lies beneath the top item.
                    if (!showsLeftButtonItem && this.items.Count > 1)
                    {
                        Drawable drawable;
                        if (configuration.BackButtonImage != null)
                        {
                            drawable = (BitmapDrawable)configuration.BackButtonImage;
                        }
                        else
                        {
                            // The built-in back arrow is looked up by name among the app's
                            // drawable resources, with the name chosen by API level; GetIdentifier
                            // returns 0 when no such drawable is packaged.
                            var backImageKey = APILevel.AtLeast(APILevel.MARSHMALLOW) ? "abc_ic_ab_back_material" : "abc_ic_ab_back_mtrl_am_alpha";
                            var backImageId = Context.Resources.GetIdentifier(backImageKey, "drawable", Context.PackageName);
                            drawable = ContextCompat.GetDrawable(Context, backImageId);
                        }

                        if(tintColour != null) {
                            // SrcAtop paints the tint colour only over the drawable's opaque
                            // pixels, so the arrow keeps its shape.
                            drawable.SetColorFilter(tintColour.Value, Android.Graphics.PorterDuff.Mode.SrcAtop);
                        }

                        NavigationIcon = drawable;
                    }
                    else
                    {
                        // With a left button shown or only one item stacked, the navigation icon
                        // is cleared, which also hides the toolbar's navigation button.
                        NavigationIcon = null;
                    }

                    if (showsLeftButtonItem)
                    {
                        this.leftButtonHolder.Visibility = ViewStates.Visible;

                        // When several are set, the custom view wins, then the image, then the
                        // title text.
                        if (topItem.LeftBarButtonItem.CustomView != null)
                        {
                            var view = topItem.LeftBarButtonItem.CustomView as View;
                            // The holder is cleared before the view is added, so the previous
                            // custom view is detached.
                            this.leftCustomViewHolder.RemoveAllViews();
                            // Width and height are copied from the view's own layout parameters
                            // when it has any; otherwise they are wrap-content.
                            var layoutParams = view.LayoutParameters != null ? new FrameLayout.LayoutParams(view.LayoutParameters) : new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                            layoutParams.Gravity = GravityFlags.CenterVertical;
                            // This 16dp margin holds only when the view has no margin parameters,
                            // because SetMargins below overwrites all four margins with the view's
                            // own values.
                            layoutParams.LeftMargin = this.buttonPadding;
                            var marginLayoutParams = view.LayoutParameters as ViewGroup.MarginLayoutParams;
                            if (marginLayoutParams != null)
                            {
                                layoutParams.SetMargins(marginLayoutParams.LeftMargin, marginLayoutParams.TopMargin, marginLayoutParams.RightMargin, marginLayoutParams.BottomMargin);
                            }
                            this.leftCustomViewHolder.AddView(view, layoutParams);

                            this.leftImageButton.Visibility = ViewStates.Gone;
                            this.leftTextButton.Visibility = ViewStates.Gone;
                            this.leftCustomViewHolder.Visibility = ViewStates.Visible;
                        }
                        else if (topItem.LeftBarButtonItem.Image != null)
                        {
                            this.leftImageButton.Image = topItem.LeftBarButtonItem.Image;
                            if (tintColour != null)
                            {
                                // With a tint configured, the image is replaced by its tinted
                                // version; text buttons get the tint as their text colour instead,
                                // or black without one.
                                this.leftImageButton.Image = leftImageButton.Image.TintedImage(tintColour.Value);
                            }

                            this.leftImageButton.Visibility = ViewStates.Visible;
                            this.leftTextButton.Visibility = ViewStates.Gone;
                            this.leftCustomViewHolder.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            this.leftTextButton.Text = topItem.LeftBarButtonItem.Title;
                            this.leftTextButton.TextColour = tintColour ?? Colour.Black;

                            this.leftImageButton.Visibility = ViewStates.Gone;
                            this.leftTextButton.Visibility = ViewStates.Visible;
                            this.leftCustomViewHolder.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        // Gone rather than invisible, so the title's weight takes over the freed
                        // width and the measuring below counts this side as 0.
                        this.leftButtonHolder.Visibility = ViewStates.Gone;
                    }

                    // The title holder is emptied and its padding reset on every refresh, then
                    // filled with either the item's TitleView or the shared titleLabel.
                    this.titleHolder.RemoveAllViews();
                    this.titleHolder.SetPadding(0, 0, 0, 0);
                    var gravity = GravityFlags.CenterVertical;
                    // Centre alignment adds horizontal centring to the child's gravity; the
                    // padding set at the end shifts it so the title centres on the whole bar.
                    if (TitleCenterAligned)
                    {
                        gravity |= GravityFlags.CenterHorizontal;
                    }
                    if (topItem.TitleView != null)
                    {
                        // A custom title view is added at wrap-content size, replacing whatever
                        // layout parameters it had.
                        this.titleHolder.AddView(topItem.TitleView as View, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, gravity));
                    }
                    else
                    {
                        this.titleLabel.Font = configuration.TitleFont;
                        this.titleLabel.TextColour = configuration.TitleColour ?? Colour.Black;
                        this.titleLabel.Text = topItem.Title;
                        this.titleHolder.AddView(this.titleLabel, new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, gravity));
                    }

                    if (showsRightButtonItem)
                    {
                        this.rightButtonHolder.Visibility = ViewStates.Visible;

                        if (topItem.RightBarButtonItem.CustomView != null)
                        {
                            var view = topItem.RightBarButtonItem.CustomView as View;
                            this.rightCustomViewHolder.RemoveAllViews();
                            var layoutParams = view.LayoutParameters != null ? new FrameLayout.LayoutParams(view.LayoutParameters) : new FrameLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
                            layoutParams.Gravity = GravityFlags.CenterVertical;
                            // As on the left, this margin holds only if the view has no margin
                            // parameters of its own.
                            layoutParams.RightMargin = this.buttonPadding;
                            var marginLayoutParams = view.LayoutParameters as ViewGroup.MarginLayoutParams;
                            if (marginLayoutParams != null)
                            {
                                layoutParams.SetMargins(marginLayoutParams.LeftMargin, marginLayoutParams.TopMargin, marginLayoutParams.RightMargin, marginLayoutParams.BottomMargin);
                            }
                            this.rightCustomViewHolder.AddView(view, layoutParams);

                            this.rightImageButton.Visibility = ViewStates.Gone;
                            this.rightTextButton.Visibility = ViewStates.Gone;
                            this.rightCustomViewHolder.Visibility = ViewStates.Visible;
                        }
                        else if (topItem.RightBarButtonItem.Image != null)
                        {
                            this.rightImageButton.Image = topItem.RightBarButtonItem.Image;
                            if (tintColour != null)
                            {
                                this.rightImageButton.Image = rightImageButton.Image.TintedImage(tintColour.Value);
                            }

                            this.rightImageButton.Visibility = ViewStates.Visible;
                            this.rightTextButton.Visibility = ViewStates.Gone;
                            this.rightCustomViewHolder.Visibility = ViewStates.Gone;
                        }
                        else
                        {
                            this.rightTextButton.Text = topItem.RightBarButtonItem.Title;
                            this.rightTextButton.TextColour = tintColour ?? Colour.Black;

                            this.rightImageButton.Visibility = ViewStates.Gone;
                            this.rightTextButton.Visibility = ViewStates.Visible;
                            this.rightCustomViewHolder.Visibility = ViewStates.Gone;
                        }
                    }
                    else
                    {
                        this.rightButtonHolder.Visibility = ViewStates.Gone;
                    }

                    // Button widths are measured here, before layout, so the title padding can be
                    // set in this same pass.
                    var leftButtonWidth = 0;
                    var rightButtonWidth = 0;

                    if (this.leftButtonHolder.Visibility != ViewStates.Gone)
                    {
                        unchecked {
                            // A very large AT_MOST bound lets each holder report the width its
                            // visible child asks for.
                            this.leftButtonHolder.Measure(View.MeasureSpec.MakeMeasureSpec(int.MaxValue, MeasureSpecMode.AtMost), View.MeasureSpec.MakeMeasureSpec(int.MaxValue, MeasureSpecMode.AtMost));
                        }
                        leftButtonWidth = this.leftButtonHolder.MeasuredWidth;
                    }

                    if (this.rightButtonHolder.Visibility != ViewStates.Gone)
                    {
                        unchecked {
                            this.rightButtonHolder.Measure(View.MeasureSpec.MakeMeasureSpec(int.MaxValue, MeasureSpecMode.AtMost), View.MeasureSpec.MakeMeasureSpec(int.MaxValue, MeasureSpecMode.AtMost));
                        }
                        rightButtonWidth = this.rightButtonHolder.MeasuredWidth;
                    }

                    // The toolbar's own navigation button adds to the left width whenever a back
                    // icon is set.
                    if (NavigationIcon != null)
                    {
                        // Looks up the navigation button as the first AppCompatImageButton found
                        // among the toolbar's descendants.
                        var navButton = this.FindDescendant<AppCompatImageButton>();
                        if (navButton.Visibility != ViewStates.Gone)
                        {
                            unchecked {
                                navButton.Measure(View.MeasureSpec.MakeMeasureSpec(int.MaxValue, MeasureSpecMode.AtMost), View.MeasureSpec.MakeMeasureSpec(int.MaxValue, MeasureSpecMode.AtMost));
                            }
                            leftButtonWidth += navButton.MeasuredWidth;
                        }
                    }

                    var paddingLeft = 0;
                    var paddingRight = 0;

                    // When centred, the narrower side gets the difference as padding. For example,
                    // left 120 px (back arrow 56 + button 64) and right 48 px give 72 px of right
                    // padding, which centres the title on the bar.
                    if (this.TitleCenterAligned)
                    {
                        if (leftButtonWidth > rightButtonWidth)
                        {
                            paddingRight += leftButtonWidth - rightButtonWidth;
                        }
                        else if (rightButtonWidth > leftButtonWidth)
                        {
                            paddingLeft += rightButtonWidth - leftButtonWidth;
                        }
                    }
                    else
                    {
                        // When left-aligned, a side with no button, or a button narrower than
                        // 16dp, gets a 16dp inset so the title stays off the bar edge; wider
                        // buttons already bring their own padding.
                        if (leftButtonWidth < this.buttonPadding)
                        {
                            paddingLeft = this.buttonPadding;
                        }
                        if (rightButtonWidth < this.buttonPadding)
                        {
                            paddingRight = this.buttonPadding;
                        }
                    }
                    this.titleHolder.SetPadding(paddingLeft, 0, paddingRight, 0);
                }
            };

            if (animated)
            {
                var interpolator = new AccelerateInterpolator();
                var duration = 300;
                // The fade-out takes 300 × 0.3 = 90 ms on an accelerating curve. The refresh runs
                // only in the end action, so the content changes while the bar is invisible.
                this.layout.Animate().Alpha(0).SetInterpolator(interpolator).SetDuration((long)(duration * 0.3)).WithEndAction(new Java.Lang.Runnable(() =>
                {
                    refresh();
                    // The fade-in back to full opacity also takes 90 ms.
                    this.layout.Animate().Alpha(1).SetInterpolator(interpolator).SetDuration((long)(duration * 0.3));
                }));
            }
            else
            {
                refresh();
            }
        }

        #endregion

        /// <summary>
        /// Every tap on the toolbar's navigation button pops the top item with animation, still
        /// subject to ShouldPopItem.
        /// </summary>
        private void BackButtonTapped(object sender, NavigationClickEventArgs e)
        {
            PopNavigationItem(true);
        }

        /// <summary>
        /// Detaches only the handlers this bar added to the toolbar and to its own buttons; the
        /// subscriptions on items and bar buttons are not touched here.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing) {
                NavigationClick -= this.BackButtonTapped;
                leftImageButton.Actioned -= this.LeftButtonActioned;
                leftTextButton.Click -= this.LeftButtonActioned;
                rightImageButton.Actioned -= this.RightButtonActioned;
                rightTextButton.Click -= this.RightButtonActioned;
            }

            base.Dispose(disposing);
        }
    }
}
