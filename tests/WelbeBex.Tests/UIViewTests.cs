/*
 * Tests CreateView over the view interfaces and concrete types, and the Android controls it
 * returns. RecordingView logs its ConfigureDefaults call to show call order, FailingView throws
 * from its constructor, and IUnknownView has no control mapped to it. AtDensity and the SdkInt
 * override change process-wide statics and put them back in finally blocks, which is why the class
 * runs in the Bootstrapper collection. Touch builds bare down and up events, and ColourOf turns an
 * Android int colour into a Colour for comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Widget;
using WelbeBex.Xplat.UI;
using WelbeBex.Xplat.UI.Droid;
using Xunit;

namespace WelbeBex.Tests
{
    /// <summary>
    /// ViewFactory and the controls it makes. Density and API level are shared, so these run in the
    /// Bootstrapper collection.
    /// </summary>
    [Collection("Bootstrapper")]
    public class UIViewTests
    {
        /// <summary>
        /// No control is mapped to this interface, so CreateView has nothing to make for it.
        /// </summary>
        public interface IUnknownView : IView
        {
        }

        public class RecordingView : XContainerView
        {
            public readonly List<string> Calls = new List<string>();

            public RecordingView(Context context) : base(context) { }

            /// <summary>
            /// Records the defaults hook so the test can show it runs before the caller's delegate.
            /// </summary>
            public override void ConfigureDefaults() => Calls.Add("defaults");
        }

        public class FailingView : XContainerView
        {
            /// <summary>
            /// CreateView must pass this exception on as it is, with its message, rather than
            /// wrapping it.
            /// </summary>
            public FailingView(Context context) : base(context) => throw new ArgumentException("no");
        }

        private readonly Activity activity = new Activity();

        /// <summary>
        /// Runs the test at a display density, then puts density 1 back.
        /// </summary>
        public static void AtDensity(float density, Action test)
        {
            // The reset runs in finally, so a failing assertion inside the test still leaves
            // density 1 for the tests that follow.
            Android.Content.Res.Resources.System.DisplayMetrics.Density = density;
            try
            {
                test();
            }
            finally
            {
                Android.Content.Res.Resources.System.DisplayMetrics.Density = 1;
            }
        }

        /// <summary>
        /// Down time, event time, position and meta state are all zero; only the action matters to
        /// these tests.
        /// </summary>
        private static MotionEvent Touch(MotionEventActions action) => MotionEvent.Obtain(0, 0, action, 0, 0, 0);

        /// <summary>
        /// The Android Color built from the int is converted to Colour by the return type, so
        /// colours can be compared with Colour values.
        /// </summary>
        private static Colour ColourOf(int argb) => new Color(argb);

        [Fact]
        public void CreateViewMakesTheControlOfEachInterface()
        {
            Assert.IsType<XIconTextButton>(activity.CreateView<IIconTextButton>());
            Assert.IsType<XImageButton>(activity.CreateView<IImageButton>());
            Assert.IsType<XImageView>(activity.CreateView<IImageView>());
            Assert.IsType<XLabel>(activity.CreateView<ILabel>());
            Assert.IsType<XListView>(activity.CreateView<IListView>());
            Assert.IsType<XListViewRow>(activity.CreateView<IListViewRow>());
            Assert.IsType<XListViewSectionHeader>(activity.CreateView<IListViewSectionHeader>());
            Assert.IsType<XProgressBar>(activity.CreateView<IProgressBar>());
            Assert.IsType<XContainerView>(activity.CreateView<IContainerView>());
            Assert.IsType<XSlider>(activity.CreateView<ISlider>());
            Assert.IsType<XSpinner>(activity.CreateView<ISpinner>());
            Assert.IsType<XTextButton>(activity.CreateView<ITextButton>());
            Assert.IsType<XTextField>(activity.CreateView<ITextField>());
            Assert.IsType<XToggleSwitch>(activity.CreateView<IToggleSwitch>());
        }

        [Fact]
        public void CreateViewMakesAConcreteTypeWithDefaultsBeforeTheDelegate()
        {
            // The delegate's entry comes after "defaults", which proves ConfigureDefaults runs
            // first. The view is also built with the activity as its context.
            var view = activity.CreateView<RecordingView>((v) => v.Calls.Add("delegate"));

            Assert.Equal(new[] { "defaults", "delegate" }, view.Calls);
            Assert.Same(activity, view.Context);
        }

        [Fact]
        public void CreateViewThrowsForAnUnknownInterfaceAndPassesOnAConstructorError()
        {
            // The unknown interface throws InvalidOperationException, while the constructor's own
            // ArgumentException comes through unchanged with its message "no".
            Assert.Throws<InvalidOperationException>(() => activity.CreateView<IUnknownView>());
            Assert.Equal("no", Assert.Throws<ArgumentException>(() => activity.CreateView<FailingView>()).Message);
        }

        [Fact]
        public void LabelShowsStyledText()
        {
            AtDensity(2, () =>
            {
                var label = activity.CreateView<ILabel>((l) =>
                {
                    l.Text = "Hello";
                    l.TextColour = Colour.FromRGB(1, 2, 3);
                    l.MaximumLines = 2;
                    l.LineTruncationMode = LineTruncation.Clip;
                    // Padding is set in density-independent units. At density 2, (1, 2, 3, 4)
                    // becomes native padding of 2, 4, 6 and 8 pixels, while the Padding property
                    // still reads back (1, 2, 3, 4).
                    l.Padding = new EdgeInsets(1, 2, 3, 4);
                    l.IsHidden = true;
                });
                var native = (XLabel)label;

                Assert.Equal("Hello", native.Text);
                Assert.Equal(Colour.FromRGB(1, 2, 3), ColourOf(native.CurrentTextColor));
                Assert.Equal(2, native.MaxLines);
                // Clip truncation leaves no ellipsis on the native view, and IsHidden maps to Gone
                // rather than Invisible.
                Assert.Null(native.Ellipsize);
                Assert.Equal(new[] { 2, 4, 6, 8 }, new[] { native.PaddingLeft, native.PaddingTop, native.PaddingRight, native.PaddingBottom });
                Assert.Equal(new EdgeInsets(1, 2, 3, 4), label.Padding);
                Assert.Equal(ViewStates.Gone, native.Visibility);
            });
        }

        [Fact]
        public void LabelZeroLinesMeansNoLimit()
        {
            var label = new XLabel(activity);

            label.MaximumLines = 0;
            // A limit of zero becomes int.MaxValue natively, but MaximumLines still reads back the
            // 0 that was set.
            Assert.Equal((int.MaxValue, 0), (label.MaxLines, label.MaximumLines));
        }

        /// <summary>
        /// At density 2, a size of 10 in scaled pixels gives a text size of 20, while 10 actual
        /// pixels stays 10.
        /// </summary>
        [Theory]
        [InlineData(FontSizeUnit.ScaledPixels, 20f)]
        [InlineData(FontSizeUnit.ActualPixels, 10f)]
        public void LabelFontSizeFollowsItsUnit(FontSizeUnit unit, float pixels)
        {
            AtDensity(2, () =>
            {
                var label = new XLabel(activity) { Font = new Font(Typeface.DefaultBold, new FontSizeValue(10, unit)) };

                Assert.Equal(pixels, label.TextSize);
                Assert.Same(Typeface.DefaultBold, label.Typeface);
                Assert.Equal(unit, label.Font.Size.Unit);
            });
        }

        [Fact]
        public void LabelDefaultFontCopiesAtTheSameSize()
        {
            AtDensity(2, () =>
            {
                var plain = new XLabel(activity);
                // Copying the default font onto a new label must keep the same pixel size, so its
                // unit must not convert the value a second time.
                var copy = new XLabel(activity) { Font = plain.Font };

                Assert.Equal(plain.TextSize, copy.TextSize);
            });
        }

        [Theory]
        [InlineData(HorizontalGravity.Left, VerticalGravity.Top, GravityFlags.Left | GravityFlags.Top)]
        [InlineData(HorizontalGravity.Centre, VerticalGravity.Middle, GravityFlags.CenterHorizontal | GravityFlags.CenterVertical)]
        [InlineData(HorizontalGravity.Right, VerticalGravity.Bottom, GravityFlags.Right | GravityFlags.Bottom)]
        public void LabelAndTextFieldGravityCombineBothAxes(HorizontalGravity horizontal, VerticalGravity vertical, GravityFlags gravity)
        {
            // Each axis adds its own flag, and both labels and text fields combine them the same
            // way.
            Assert.Equal(gravity, new XLabel(activity) { HorizontalGravity = horizontal, VerticalGravity = vertical }.Gravity);
            Assert.Equal(gravity, new XTextField(activity) { HorizontalGravity = horizontal, VerticalGravity = vertical }.Gravity);
        }

        [Fact]
        public void TextButtonActionsOnClickAndHalvesTheTextAlphaWhenDisabled()
        {
            // When the button is disabled, the text alpha falls from 255 to 128. Enabling it again
            // restores the full colour.
            var button = activity.CreateView<ITextButton>((b) => b.TextColour = Colour.FromRGB(10, 20, 30));
            var native = (XTextButton)button;
            var actioned = 0;
            button.Actioned += (sender, e) => actioned++;

            native.PerformClick();
            native.IsEnabled = false;

            Assert.Equal(1, actioned);
            Assert.Equal(Colour.FromARGB(128, 10, 20, 30), ColourOf(native.CurrentTextColor));
            native.IsEnabled = true;
            Assert.Equal(Colour.FromRGB(10, 20, 30), ColourOf(native.CurrentTextColor));
        }

        [Fact]
        public void TextButtonShowsTheHighlightedTextColourWhilePressed()
        {
            var button = new XTextButton(activity) { TextColour = Colour.Black, HighlightedTextColour = Colour.White };

            // The highlighted colour shows only between Down and Up, and the normal colour returns
            // on release.
            button.DispatchTouchEvent(Touch(MotionEventActions.Down));
            Assert.Equal(Colour.White, ColourOf(button.CurrentTextColor));
            button.DispatchTouchEvent(Touch(MotionEventActions.Up));
            Assert.Equal(Colour.Black, ColourOf(button.CurrentTextColor));
        }

        [Fact]
        public void TextButtonBackgroundIsARoundedMaskedRippleFromApi21()
        {
            AtDensity(2, () =>
            {
                // SdkInt is restored to P elsewhere, so this runs on the ripple path. The corner
                // radius of 5 becomes 10 pixels at density 2 on both the white content layer and
                // the mask layer.
                var button = new XTextButton(activity) { CornerRadius = 5 };

                var ripple = Assert.IsType<MaskedRippleDrawable>(button.Background);
                var content = Assert.IsType<GradientDrawable>(ripple.GetDrawable(0));
                Assert.Equal((Colour.White, 10f), (ColourOf(content.Color.DefaultColor), content.CornerRadius));
                Assert.Equal(10f, Assert.IsType<GradientDrawable>(ripple.GetDrawable(1)).CornerRadius);
            });
        }

        [Fact]
        public void TextButtonBackgroundIsAPressedStateListBeforeApi21()
        {
            // API 19 selects the state-list background. The first state is pressed with the
            // highlighted colour, and the second is the white default. The radius stays 3 at
            // density 1, and SdkInt goes back to P in finally.
            Build.VERSION.SdkInt = (BuildVersionCodes)19;
            try
            {
                var button = new XTextButton(activity) { HighlightedBackgroundColour = Colour.FromRGB(9, 9, 9), CornerRadius = 3 };

                var states = Assert.IsType<StateListDrawable>(button.Background);
                Assert.Equal(new[] { Android.Resource.Attribute.StatePressed }, states.GetStateSet(0));
                Assert.Equal(Colour.FromRGB(9, 9, 9), ColourOf(((GradientDrawable)states.GetStateDrawable(0)).Color.DefaultColor));
                Assert.Equal(Colour.White, ColourOf(((GradientDrawable)states.GetStateDrawable(1)).Color.DefaultColor));
                Assert.Equal(3f, ((GradientDrawable)states.GetStateDrawable(1)).CornerRadius);
            }
            finally
            {
                Build.VERSION.SdkInt = BuildVersionCodes.P;
            }
        }

        [Theory]
        [InlineData(IconTextButtonAlignment.Juxtaposed)]
        [InlineData(IconTextButtonAlignment.LeftIconCentredText)]
        [InlineData(IconTextButtonAlignment.RightIconCentredText)]
        public void IconTextButtonPlacesIconAndTextByAlignment(IconTextButtonAlignment alignment)
        {
            var button = (XIconTextButton)activity.CreateView<IIconTextButton>((b) =>
            {
                b.Icon = Bitmap.CreateBitmap(24, 24, Bitmap.Config.Argb8888);
                b.Text = "Go";
                // Setting a centred alignment first and then the target one checks that switching
                // alignment rebuilds the layout.
                b.Alignment = IconTextButtonAlignment.LeftIconCentredText;
                b.Alignment = alignment;
            });
            var icon = button.FindDescendant<XImageView>();
            // The filter leaves out any XTextButton, so only the plain text label is picked.
            var label = button.FindDescendants<XLabel>().Single((l) => l.Text == "Go" && !(l is XTextButton));

            Assert.Equal(ViewStates.Visible, label.Visibility);
            Assert.Same(icon.Parent, label.Parent);
            if (alignment == IconTextButtonAlignment.Juxtaposed)
            {
                // The juxtaposed layout puts icon and label side by side in a LinearLayout, icon
                // first.
                var row = Assert.IsType<LinearLayout>(icon.Parent);
                Assert.Equal(new View[] { icon, label }, new[] { row.GetChildAt(0), row.GetChildAt(1) });
            }
            else
            {
                // The centred layouts pin the icon to the parent's left or right edge through
                // RelativeLayout rules, and pad the label by 12 on both sides so the text stays
                // centred with a 24-pixel icon.
                var rules = ((RelativeLayout.LayoutParams)icon.LayoutParameters).GetRules();
                Assert.Equal(alignment == IconTextButtonAlignment.LeftIconCentredText, rules[(int)LayoutRules.AlignParentLeft] != 0);
                Assert.Equal(alignment == IconTextButtonAlignment.RightIconCentredText, rules[(int)LayoutRules.AlignParentRight] != 0);
                Assert.Equal((12, 12), (label.PaddingLeft, label.PaddingRight));
            }
        }

        [Fact]
        public void IconTextButtonShowsTheHighlightedIconWhilePressedAndActionsOnRelease()
        {
            var icon = Bitmap.CreateBitmap(8, 8, Bitmap.Config.Argb8888);
            var highlighted = Bitmap.CreateBitmap(8, 8, Bitmap.Config.Argb8888);
            var button = new XIconTextButton(activity) { Icon = icon, HighlightedIcon = highlighted };
            var iconView = button.FindDescendant<XImageView>();
            object sender = null;
            button.Actioned += (s, e) => sender = s;

            // Pressing swaps in the highlighted icon but does not yet raise Actioned. Releasing
            // restores the icon and raises it with the button as sender.
            button.DispatchTouchEvent(Touch(MotionEventActions.Down));
            Assert.Same(highlighted, (Bitmap)iconView.Image);
            Assert.Null(sender);

            button.DispatchTouchEvent(Touch(MotionEventActions.Up));
            Assert.Same(icon, (Bitmap)iconView.Image);
            Assert.Same(button, sender);
        }

        [Fact]
        public void IconTextButtonHidesBlankTextAndAMissingIcon()
        {
            // Whitespace-only text hides the label, and having no icon hides the image view; both
            // become Gone.
            var button = new XIconTextButton(activity) { Text = " " };

            Assert.Equal(ViewStates.Gone, button.FindDescendants<XLabel>().Single((l) => !(l is XTextButton)).Visibility);
            Assert.Equal(ViewStates.Gone, button.FindDescendant<XImageView>().Visibility);
        }

        [Fact]
        public void TextFieldRaisesTextChangedWithTheWholeText()
        {
            var field = activity.CreateView<ITextField>();
            var texts = new List<string>();
            field.TextChanged += (sender, e) => texts.Add(e.Text);

            // Each assignment raises one event carrying the whole new text, not only the change.
            field.Text = "a";
            field.Text = "ab";

            Assert.Equal(new[] { "a", "ab" }, texts);
        }

        [Fact]
        public void TextFieldPlaceholderColourFollowsTheTextColourUntilSet()
        {
            // Until a placeholder colour is set, it follows the text colour at alpha 128. After it
            // is set, changing the text colour leaves it alone.
            var field = new XTextField(activity) { TextColour = Colour.FromRGB(200, 0, 0) };
            Assert.Equal(Colour.FromARGB(128, 200, 0, 0), ColourOf(field.CurrentHintTextColor));

            field.PlaceholderTextColour = Colour.FromRGB(0, 0, 200);
            field.TextColour = Colour.White;
            Assert.Equal(Colour.FromRGB(0, 0, 200), ColourOf(field.CurrentHintTextColor));
        }

        [Fact]
        public void TextFieldMasksAndGoesMultiLine()
        {
            // Masking adds the password variation and a password transformation, and multi-line
            // text gravitates to the top. Unmasking returns to plain ClassText with no
            // transformation.
            var field = new XTextField(activity) { IsMasked = true, IsMultiLine = true };

            Assert.Equal(InputTypes.ClassText | InputTypes.TextVariationPassword, field.InputType);
            Assert.True(field.IsMasked);
            Assert.IsType<PasswordTransformationMethod>(field.TransformationMethod);
            Assert.Equal(GravityFlags.Top, field.Gravity);

            field.IsMasked = false;
            Assert.Equal((InputTypes.ClassText, (ITransformationMethod)null), (field.InputType, field.TransformationMethod));
        }

        [Fact]
        public void ToggleSwitchTellsUserChangesFromChangesInCode()
        {
            var toggle = activity.CreateView<IToggleSwitch>();
            var changes = new List<(bool, bool)>();
            // Each entry records the new value and whether the change came from user interaction.
            EventHandler<ToggleSwitchValueChangedEventArgs> handler = (sender, e) => changes.Add((e.On, e.IsFromUserInteraction));
            toggle.ValueChanged += handler;

            ((XToggleSwitch)toggle).PerformClick();
            // Changes made in code are reported with false. The click before this turned the
            // switch on, and this line turns it off.
            toggle.On = false;
            toggle.SetOn(true, true);
            // Unsubscribing and subscribing again must leave one handler, so the next click is
            // recorded once, as (false, true).
            toggle.ValueChanged -= handler;
            toggle.ValueChanged += handler;
            ((XToggleSwitch)toggle).PerformClick();
            Assert.Equal(new[] { (true, true), (false, false), (true, false), (false, true) }, changes);

            // A handler may unsubscribe itself while being told; the others are still told.
            EventHandler<ToggleSwitchValueChangedEventArgs> once = null;
            // This handler removes itself while the event is being raised. The handler added after
            // it must still be told, which the final (true, true) entry shows.
            once = (sender, e) => toggle.ValueChanged -= once;
            toggle.ValueChanged -= handler;
            toggle.ValueChanged += once;
            toggle.ValueChanged += handler;
            ((XToggleSwitch)toggle).PerformClick();
            Assert.Equal((true, true), changes.Last());
        }
    }
}
