/*
 * Builds a list row: an inner horizontal layout inside the container holds an optional leading
 * image, a vertical stack of a main label and a detail label that takes the spare width, and an
 * optional trailing accessory view. The background is a ripple drawable on Lollipop and later, or
 * a pressed-state list drawable before that. It is rebuilt from the two colour fields whenever
 * either colour setter runs. Before each measure pass, OnMeasure hides the image when there is
 * none and the detail label when its text is empty, and caps the image width at the row height.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;

namespace WelbeBex.Xplat.UI.Droid {
    public class XListViewRow : XContainerView, IListViewRow, IView {
        /// <summary>
        /// Computed once per process. It sets the default highlight colour and decides which kind
        /// of background drawable ConfigureBackgroundDrawable builds.
        /// </summary>
        private static readonly bool supportsRipple = APILevel.AtLeast(APILevel.LOLLIPOP);

        private LinearLayout layout;

        private XImageView imageView;
        private XLabel textLabel;
        private XLabel detailTextLabel;
        private View accessoryView;

        private Colour backgroundColour = Colour.White;

        /// <summary>
        /// Black when ripple is supported and light grey (230, 230, 230) otherwise; on the
        /// pre-Lollipop path it is shown as a flat fill while the row is pressed.
        /// </summary>
        private Colour highlightedBackgroundColour = (supportsRipple ? Colour.Black : Colour.FromRGB(230, 230, 230));

        public XListViewRow(Context context) : base(context) {
            var padding = DroidExtensions.dp(16);

            // Runs before any child is added, because it reads only the two colour fields, whose
            // initialisers have already run.
            this.ConfigureBackgroundDrawable();

            this.layout = new LinearLayout(context);
            // Clipping to padding is turned off so the image, shifted left by the same 16dp below,
            // can draw into the left padding and reach the row's edge.
            this.layout.SetClipToPadding(false);
            this.layout.SetPadding(padding, 0, padding, 0);
            this.AddView(this.layout, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);

            // The image is translated left by the 16dp padding so it starts at the row's left
            // edge, while the layout still reserves its width at the padded position.
            this.imageView = new XImageView(context) {
                TranslationX = -padding,
                ScaleMode = ImageScaleMode.AspectFill
            };
            // Uses weight 0 and a wrap-content width; OnMeasure may later overwrite the width in
            // these layout parameters.
            this.layout.AddView(this.imageView, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent, 0, config => {
                config.Gravity = GravityFlags.CenterVertical;
            });

            var textHolder = new LinearLayout(context) { Orientation = Android.Widget.Orientation.Vertical };
            // Width 0 with weight 1 makes the text stack take whatever width the image and the
            // accessory leave.
            this.layout.AddView(textHolder, 0, ViewGroup.LayoutParams.WrapContent, 1, config => {
                config.Gravity = GravityFlags.CenterVertical;
            });

            this.textLabel = new XLabel(context) {
                TextColour = Colour.Black,
                Font = new Font(Typeface.Default, 16),
                LineTruncationMode = LineTruncation.Ellipsis
            };
            textHolder.AddView(this.textLabel, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

            this.detailTextLabel = new XLabel(context) {
                TextColour = Colour.FromRGB(80, 80, 80),
                Font = new Font(Typeface.Default, 14),
                LineTruncationMode = LineTruncation.Ellipsis
            };
            textHolder.AddView(this.detailTextLabel, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
        }

        protected LinearLayout Layout {
            get {
                return this.layout;
            }
        }

        /// <summary>
        /// Replaces the whole background drawable instead of updating colours in place, so each
        /// colour setter rebuilds it from the current fields.
        /// </summary>
        private void ConfigureBackgroundDrawable() {
            if (supportsRipple) {
                this.Background = new MaskedRippleDrawable(this.backgroundColour, this.highlightedBackgroundColour);
            } else {
                var stateDrawable = new Android.Graphics.Drawables.StateListDrawable();
                // A state list uses the first entry whose states match, so the pressed entry has
                // to come before the wildcard fallback; otherwise the plain background colour
                // would always be shown.
                stateDrawable.AddState(new[] { Android.Resource.Attribute.StatePressed }, (Android.Graphics.Drawables.ColorDrawable)this.highlightedBackgroundColour);
                stateDrawable.AddState(Android.Util.StateSet.WildCard.ToArray(), (Android.Graphics.Drawables.ColorDrawable)this.backgroundColour);
                this.Background = stateDrawable;
            }
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) {
            if (this.imageView.Image == null) {
                this.imageView.Visibility = ViewStates.Gone;
            } else {
                // The image width is multiplied by the screen density and rounded up. For example,
                // width 40 at density 2.5 gives 100 px.
                var imageWidth = (int)Math.Ceiling(this.imageView.Image.Width * Application.Context.Resources.DisplayMetrics.Density);
                // A match-parent row has no fixed height of its own, so the parent's declared
                // height is used instead; with no parent view the height becomes 0.
                var height = this.LayoutParameters.Height;
                if (height == ViewGroup.LayoutParams.MatchParent) {
                    height = (Parent as View)?.LayoutParameters.Height ?? 0;
                }

                // A height of 0, or a negative value such as wrap-content, skips the cap and
                // leaves the image's layout width as it was.
                if (height > 0) {
                    // The image width is capped at the row height. A 100 px image in a 72 px row
                    // gets width 72, while a 48 px image keeps 48.
                    if (imageWidth < height) {
                        this.imageView.LayoutParameters.Width = imageWidth;
                    } else {
                        this.imageView.LayoutParameters.Width = height;
                    }
                }

                this.imageView.Visibility = ViewStates.Visible;
            }

            // Set before base.OnMeasure, so a hidden detail label takes no height and the main
            // label is centred alone in the vertically centred text stack.
            this.detailTextLabel.Visibility = (string.IsNullOrEmpty(this.DetailTextLabel.Text) ? ViewStates.Gone : ViewStates.Visible);

            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        public IImageView ImageView {
            get {
                return this.imageView;
            }
        }

        public ILabel TextLabel {
            get {
                return this.textLabel;
            }
        }

        public ILabel DetailTextLabel {
            get {
                return this.detailTextLabel;
            }
        }

        public IView AccessoryView {
            get {
                return this.accessoryView as IView;
            }
            set {
                // The previous accessory is removed from its parent before a replacement is added;
                // the same instance assigned again is removed and added back.
                if (this.accessoryView != null) {
                    (this.accessoryView.Parent as ViewGroup)?.RemoveView(this.accessoryView);
                }
                // A value that is not a View is stored as null before the exception below, so the
                // previous accessory stays removed.
                this.accessoryView = value as View;

                if (value != null) {
                    if (!(value is View)) {
                        throw new ArgumentException("AccessoryView must be an Android.Views.View (or subclass) instance.");
                    }

                    // Added last to the horizontal layout, after the text stack, so it sits at the
                    // trailing end with a 10dp gap before it.
                    this.layout.AddView(this.accessoryView, ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent, 0, config => {
                        config.Gravity = GravityFlags.CenterVertical;
                        config.LeftMargin = DroidExtensions.dp(10);
                    });
                }
            }
        }

        public Colour BackgroundColour {
            get {
                return this.backgroundColour;
            }
            set {
                this.backgroundColour = value;
                this.ConfigureBackgroundDrawable();
            }
        }

        public Colour HighlightedBackgroundColour {
            get {
                return this.highlightedBackgroundColour;
            }
            set {
                this.highlightedBackgroundColour = value;
                this.ConfigureBackgroundDrawable();
            }
        }

        /// <summary>
        /// Returns the Android view's laid-out width, which is 0 before the first layout pass;
        /// Height below works the same way.
        /// </summary>
        int IView.Width {
            get {
                return base.Width;
            }
        }

        int IView.Height {
            get {
                return base.Height;
            }
        }

        /// <summary>
        /// The row itself serves as the custom content container, so views added through it become
        /// siblings of the inner layout.
        /// </summary>
        public IContainerView CustomContentView {
            get {
                return this;
            }
        }
    }
}
