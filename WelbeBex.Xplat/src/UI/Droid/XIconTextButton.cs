/*
 * Android composite button that stacks a layout holding an icon and a text label on top of a
 * full-size XTextButton, which supplies the border, corners, background and enabled state. Clicks
 * on the frame go to a listener that holds the button weakly and raises Actioned. Every change to
 * the icon, text, alignment or offsets calls BindLayout, which detaches both children and re-adds
 * them either side by side in a centred LinearLayout or in a full-size RelativeLayout with the
 * icon pinned left or right and the text centred. Touch interception shows the highlighted icon
 * while the button is pressed but never consumes the touch.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace WelbeBex.Xplat.UI.Droid
{
    public partial class XIconTextButton : FrameLayout, IIconTextButton
    {
        /// <summary>
        /// Click listener that refers to the button only through a WeakReference, so the listener
        /// does not by itself keep the button alive.
        /// </summary>
        private class ViewEventHandler : Java.Lang.Object, View.IOnClickListener
        {
            private WeakReference<XIconTextButton> viewRef;

            public ViewEventHandler(XIconTextButton view)
            {
                viewRef = new WeakReference<XIconTextButton>(view);
            }

            /// <summary>
            /// Gives null once the button has been collected, which makes OnClick do nothing.
            /// </summary>
            public XIconTextButton View
            {
                get
                {
                    XIconTextButton view;
                    if (viewRef.TryGetTarget(out view))
                    {
                        return view;
                    }

                    return null;
                }
            }

            public void OnClick(View v)
            {
                // Raises the button's Actioned with the clicked Android view as sender; nothing
                // happens if the button is gone or has no subscribers.
                View?.Actioned?.Invoke(v, EventArgs.Empty);
            }
        }

        ViewEventHandler handler;
        XTextButton fillButton;
        RelativeLayout relativeLayout;
        LinearLayout linearLayout;
        XImageView iconView;
        XLabel textLabel;

        IconTextButtonAlignment alignment;
        Image icon;
        Image highlightedIcon;
        int iconHorizontalPositionAdjustment;
        int textHorizontalPositionAdjustment;

        public XIconTextButton(Context context) : base(context)
        {
            handler = new ViewEventHandler(this);

            // Turns off clipping so child views may draw outside this frame's bounds.
            this.SetClipChildren(false);
            this.SetClipToPadding(false);

            this.Clickable = true;
            this.SetOnClickListener(handler);

            // Added before any layout container, so the fill button stays beneath the icon and
            // label that BindLayout adds later.
            fillButton = new XTextButton(context);
            this.AddView(fillButton, Sizing.Match, Sizing.Match);

            textLabel = new XLabel(context);
            // The label and the icon start hidden and take no space; the Text and Icon setters
            // make them visible once they have content.
            textLabel.Visibility = ViewStates.Gone;
            textLabel.Clickable = false;
            textLabel.Id = View.GenerateViewId();

            iconView = new XImageView(context);
            iconView.Visibility = ViewStates.Gone;
            iconView.Clickable = false;
            iconView.Id = View.GenerateViewId();

            // Lays out the children for the initial Alignment value, the enum's default, since no
            // alignment has been set yet.
            BindLayout();
        }

        /// <summary>
        /// Rebuilds the layout for the current Alignment and can be called any number of times. It
        /// empties both containers, applies the offsets and re-adds the icon and label to the
        /// container for the current mode; the container for the other mode stays in the frame but
        /// empty. Any Alignment value outside the three handled cases leaves the icon and label
        /// detached.
        /// </summary>
        private void BindLayout()
        {
            // detach layout from parent containers
            linearLayout?.RemoveAllViews();
            // An Android view can have only one parent, so both children must be removed before
            // being added again; adding a view that still has a parent throws.
            relativeLayout?.RemoveAllViews();

            // apply layout config to elements
            iconView.TranslationX = IconHorizontalPositionAdjustment.dp();
            textLabel.TranslationX = TextHorizontalPositionAdjustment.dp();

            switch (Alignment)
            {
                case IconTextButtonAlignment.Juxtaposed:
                    {
                        // The container is created once and then reused on later rebinds.
                        if (linearLayout == null)
                        {
                            linearLayout = new LinearLayout(Context)
                            {
                                Clickable = false
                            };
                            this.AddView(linearLayout, Sizing.Wrap, Sizing.Wrap, (config) =>
                            {
                                config.Gravity = GravityFlags.Center;
                            });
                        }

                        // The icon is added before the label, so it sits to the left of the text.
                        linearLayout.AddView(iconView, Sizing.Wrap, Sizing.Wrap, (config) =>
                        {
                        });
                        linearLayout.AddView(textLabel, Sizing.Wrap, Sizing.Wrap, (config) =>
                        {
                        });
                        break;
                    }
                case IconTextButtonAlignment.LeftIconCentredText:
                case IconTextButtonAlignment.RightIconCentredText:
                    {
                        if (relativeLayout == null)
                        {
                            relativeLayout = new RelativeLayout(Context)
                            {
                                Clickable = false
                            };
                            AddView(relativeLayout, Sizing.Match, Sizing.Match);
                        }

                        relativeLayout.AddView<RelativeLayout.LayoutParams>(iconView, Sizing.Wrap, Sizing.Wrap, (config) =>
                        {
                            config.AddRule(LayoutRules.CenterVertical);
                            // The opposite rule is removed so the icon is pinned to one side only,
                            // even if the params already carry the other side's rule.
                            if (Alignment == IconTextButtonAlignment.LeftIconCentredText)
                            {
                                config.AddRule(LayoutRules.AlignParentLeft);
                                config.RemoveRule(LayoutRules.AlignParentRight);
                            }
                            else
                            {
                                config.AddRule(LayoutRules.AlignParentRight);
                                config.RemoveRule(LayoutRules.AlignParentLeft);
                            }
                        });
                        // Pads the text equally on both sides by half the icon's width plus the
                        // icon offset, so the text stays centred but keeps clear of the icon. For
                        // example, width 24 and offset 8 give (24+8)/2 = 16 before dp(); integer
                        // division drops odd halves, so width 25 and offset 0 give 12.
                        var padding = 0;
                        if (iconView.Image != null)
                        {
                            padding = (iconView.Image.Width + iconHorizontalPositionAdjustment) / 2;
                        }

                        textLabel.SetPadding(padding.dp(), 0, padding.dp(), 0);
                        relativeLayout.AddView<RelativeLayout.LayoutParams>(textLabel, Sizing.Wrap, Sizing.Wrap, (config) =>
                        {
                            config.AddRule(LayoutRules.CenterInParent);
                        });
                        break;
                    }
            }
        }

        /// <summary>
        /// Shows the highlighted icon on press and restores the normal icon on release, cancel or
        /// hover exit. Returning false never takes the touch from the children, so normal touch and
        /// click handling still run. Without a highlighted icon, a press leaves the current image
        /// as it is.
        /// </summary>
        public override bool OnInterceptTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    {
                        if (highlightedIcon != null)
                        {
                            iconView.Image = highlightedIcon;
                        }
                        break;
                    }
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                case MotionEventActions.HoverExit:
                    {
                        iconView.Image = icon;
                        break;
                    }
            }
            return false;
        }

        private void ButtonActioned(object sender, EventArgs e)
        {
            Actioned?.Invoke(this, e);
        }

        /// <summary>
        /// Storing the icon and rebinding are both needed: a null icon hides the image view, and in
        /// the centred modes the text padding depends on the icon's width.
        /// </summary>
        public virtual Image Icon
        {
            get
            {
                return icon;
            }
            set
            {
                icon = value;
                iconView.Image = value;
                iconView.Visibility = (value == null) ? ViewStates.Gone : ViewStates.Visible;
                BindLayout();
            }
        }

        /// <summary>
        /// Only stored; it takes effect on the next press and does not change the image shown now.
        /// </summary>
        public virtual Image HighlightedIcon
        {
            get
            {
                return highlightedIcon;
            }
            set
            {
                highlightedIcon = value;
            }
        }

        /// <summary>
        /// Changing the alignment moves the icon and label into the container for the new mode.
        /// </summary>
        public virtual IconTextButtonAlignment Alignment
        {
            get
            {
                return alignment;
            }
            set
            {
                alignment = value;
                BindLayout();
            }
        }

        /// <summary>
        /// Besides translating the icon, this value also widens the text padding in the centred
        /// modes, which is why it rebinds.
        /// </summary>
        public int IconHorizontalPositionAdjustment
        {
            get
            {
                return iconHorizontalPositionAdjustment;
            }
            set
            {
                iconHorizontalPositionAdjustment = value;
                BindLayout();
            }
        }

        /// <summary>
        /// Only translates the label, but still rebinds so the offset is applied.
        /// </summary>
        public int TextHorizontalPositionAdjustment
        {
            get
            {
                return textHorizontalPositionAdjustment;
            }
            set
            {
                textHorizontalPositionAdjustment = value;
                BindLayout();
            }
        }

        /// <summary>
        /// This and the following appearance properties, and IsEnabled, read and write straight
        /// through to fillButton without a rebind.
        /// </summary>
        public float BorderWidth
        {
            get
            {
                return fillButton.BorderWidth;
            }
            set
            {
                fillButton.BorderWidth = value;
            }
        }

        public Colour BorderColour
        {
            get
            {
                return fillButton.BorderColour;
            }
            set
            {
                fillButton.BorderColour = value;
            }
        }

        public float CornerRadius
        {
            get
            {
                return fillButton.CornerRadius;
            }
            set
            {
                fillButton.CornerRadius = value;
            }
        }

        public Colour HighlightedBackgroundColour
        {
            get
            {
                return fillButton.HighlightedBackgroundColour;
            }
            set
            {
                fillButton.HighlightedBackgroundColour = value;
            }
        }

        public Colour HighlightedTextColour
        {
            get
            {
                return fillButton.HighlightedTextColour;
            }
            set
            {
                fillButton.HighlightedTextColour = value;
            }
        }

        public virtual bool IsEnabled
        {
            get
            {
                return fillButton.IsEnabled;
            }
            set
            {
                fillButton.IsEnabled = value;
            }
        }

        /// <summary>
        /// Raised by the click listener when the frame is clicked.
        /// </summary>
        public event EventHandler Actioned;
    }
}
