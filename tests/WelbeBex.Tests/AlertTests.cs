/*
 * Exercises Alert end to end against the Android view classes: each test opens alerts in an
 * Activity and then reads the view tree they leave in the activity's content view. xUnit builds a
 * new test class instance per test, so each test gets its own Activity, while Alert's static state
 * carries over between tests. The Content, Mask and Box helpers walk that tree: the mask is the
 * content view's last child, and the first child of the mask is the box, whose children are
 * checked by position. Taps are simulated with PerformClick. Close results are read through a
 * close handler, the task from OpenAsync and Alert.HasOpenAlert. ResetConfiguration clears Alert's
 * private statics by reflection, so the configuration test can start from a first open and leaves
 * nothing behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using WelbeBex.Xplat.UI;
using WelbeBex.Xplat.UI.Droid;
using Xunit;

namespace WelbeBex.Tests
{
    /// <summary>
    /// Alerts share one view and one configuration, so these tests run one at a time.
    /// </summary>
    [Collection("Bootstrapper")]
    public class AlertTests
    {
        private readonly Activity activity = new Activity();

        private ViewGroup Content => (ViewGroup)activity.FindViewById(Android.Resource.Id.Content);

        /// <summary>
        /// The mask is read as the content view's last child; with nothing open, GetChildAt(-1)
        /// gives null.
        /// </summary>
        private FrameLayout Mask => (FrameLayout)Content.GetChildAt(Content.ChildCount - 1);

        /// <summary>
        /// The box's children, top to bottom: the header first, the buttons last.
        /// </summary>
        private View[] Box
        {
            get
            {
                // Re-read on every access, so after each Open it shows the alert open now.
                var box = (ViewGroup)Mask.GetChildAt(0);
                return Enumerable.Range(0, box.ChildCount).Select(box.GetChildAt).ToArray();
            }
        }

        /// <summary>
        /// Depends on the header's background being a ColorDrawable and on its implicit conversion
        /// to Colour.
        /// </summary>
        private static Colour HeaderColour(View[] box) => (ColorDrawable)box[0].Background;

        /// <summary>
        /// Each row gives the mode, its header colour as a packed ARGB number, and whether the
        /// header starts with a spinner instead of a label.
        /// </summary>
        [Theory]
        [InlineData(AlertMode.Info, 0xFF666666u, false)]
        [InlineData(AlertMode.Progress, 0xFF666666u, true)]
        [InlineData(AlertMode.Success, 0xFF4CAF50u, false)]
        [InlineData(AlertMode.Failure, 0xFFF44336u, false)]
        public void EachModeShowsItsColourAndIcon(AlertMode mode, uint colour, bool spinner)
        {
            new Alert().InMode(mode).WithTitle("T").Open(activity);

            var header = (ViewGroup)Box[0];
            // Unpacks the ARGB number: for 0xFF4CAF50, colour >> 16 cast to byte keeps 0x4C,
            // colour >> 8 keeps 0xAF and the plain cast keeps 0x50, with alpha fixed at 0xFF.
            Assert.Equal(Colour.FromARGB(0xFF, (byte)(colour >> 16), (byte)(colour >> 8), (byte)colour), HeaderColour(Box));
            Assert.Equal(spinner, header.GetChildAt(0) is XSpinner);
            // The header's first child, spinner or label, must be white.
            Assert.Equal(Colour.White, spinner ? ((XSpinner)header.GetChildAt(0)).Colour : ((XLabel)header.GetChildAt(0)).TextColour);
        }

        [Fact]
        public void TitleOrMessageIsNeededAndAnEmptyOneShowsNoLabel()
        {
            // A title of only a space counts as missing, so with no message Open must throw.
            Assert.Throws<InvalidOperationException>(() => new Alert().WithTitle(" ").Open(activity));

            new Alert().WithMessage("M").Open(activity);

            // Only the header and the message: with no title there is no title label, so the
            // message moves up to index 1.
            Assert.Equal(2, Box.Length);
            Assert.Equal("M", ((XLabel)Box[1]).Text);
        }

        [Fact]
        public async Task ButtonsShowTheirTypeAndATapRunsTheHandlerAndReportsTheIndex()
        {
            // Built only to read the default button colours that the buttons are checked against.
            var configuration = new Alert.Configuration();
            var handled = new List<string>();
            // -2 stands for a handler that never ran; -1 is what it receives when an alert closes
            // without a button.
            var closed = -2;
            var alert = new Alert().WithTitle("T")
                .WithPrimaryButton("ok", () => handled.Add("ok"))
                .WithSecondaryButton("later", () => handled.Add("later"))
                .WithSecondaryButton("delete", Alert.ButtonType.Negative, () => handled.Add("delete"))
                .WithCloseHandler(button => closed = button);

            // The alert shows at once, so its buttons can be read right away; the task finishes
            // only when it closes.
            var result = alert.OpenAsync(activity);
            var buttons = Box.OfType<XTextButton>().ToArray();
            // The default configuration uppercases button text; the primary button comes first,
            // then the secondary ones in the order added.
            Assert.Equal(new[] { "OK", "LATER", "DELETE" }, buttons.Select(button => button.Text));
            // A primary button takes the positive colour, a plain secondary one the neutral
            // colour, and one marked Negative the negative colour.
            Assert.Equal(new[] { configuration.PositiveButtonBackgroundColour, configuration.NeutralButtonBackgroundColour, configuration.NegativeButtonBackgroundColour }, buttons.Select(button => button.BackgroundColour));
            // Taps the button at index 2: only its handler runs, and 2 reaches both the close
            // handler and the task.
            buttons[2].PerformClick();

            Assert.Equal(new[] { "delete" }, handled);
            Assert.Equal(2, closed);
            Assert.Equal(2, await result.WaitAsync(TimeSpan.FromSeconds(5)));
            Assert.False(Alert.HasOpenAlert);
            // Closing removes the mask, leaving the content view empty.
            Assert.Equal(0, Content.ChildCount);
        }

        [Fact]
        public void CustomViewsShowInPlaceAndACustomViewButtonClosesWithItsIndex()
        {
            // Custom views must be placed as the same instances, hence Assert.Same below.
            var top = activity.CreateView<ILabel>();
            var bottom = activity.CreateView<ILabel>();
            var custom = activity.CreateView<ITextButton>();
            var handled = false;
            var closed = -2;
            var alert = new Alert
            {
                TopCustomView = top,
                BottomCustomView = bottom,
                SecondaryButtons = new[] { new Alert.Button(custom) { Handler = () => handled = true } },
            }.WithMessage("M").WithPrimaryButton("OK").WithCloseHandler(button => closed = button);

            alert.Open(activity);
            // Expected order: header, top custom view, message, bottom custom view, primary
            // button, then the custom secondary button.
            var box = Box;
            Assert.Same(top, box[1]);
            Assert.Equal("M", ((XLabel)box[2]).Text);
            Assert.Same(bottom, box[3]);
            Assert.Equal("OK", ((XTextButton)box[4]).Text);
            Assert.Same(custom, box[5]);
            // A tap on the native view behind the custom button runs its handler and closes with
            // index 1, the position after the primary button.
            custom.AsNative().PerformClick();

            Assert.True(handled);
            Assert.Equal(1, closed);
            Assert.False(Alert.HasOpenAlert);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TapOnTheMaskClosesOnlyACancellableAlert(bool cancellable)
        {
            var closed = -2;
            // Only a cancellable alert closes on a tap on the mask, giving -1; otherwise the
            // handler is not called and the alert stays open.
            new Alert().WithTitle("T").AsCancellable(cancellable).WithCloseHandler(button => closed = button).Open(activity);

            Mask.PerformClick();

            Assert.Equal(cancellable ? -1 : -2, closed);
            Assert.Equal(!cancellable, Alert.HasOpenAlert);
        }

        [Fact]
        public async Task OpenClosesTheOpenAlertAndCloseWaitsForTheDelay()
        {
            var first = -2;
            new Alert().WithTitle("1").WithCloseHandler(button => first = button).Open(activity);
            // Opening a second alert closes the first with -1 and replaces its mask, so the
            // content view holds one child.
            var second = new Alert().WithTitle("2").OpenAsync(activity);
            Assert.Equal(-1, first);
            Assert.Equal(1, Content.ChildCount);
            var watch = System.Diagnostics.Stopwatch.StartNew();

            // With a delay of 0.2 the alert stays open at first; the task ends after the delay,
            // checked loosely at 150 ms.
            Alert.Close(0.2);
            Assert.True(Alert.HasOpenAlert);

            Assert.Equal(-1, await second.WaitAsync(TimeSpan.FromSeconds(5)));
            Assert.True(watch.ElapsedMilliseconds >= 150);
            Assert.False(Alert.HasOpenAlert);
            Assert.Equal(0, Content.ChildCount);
        }

        [Fact]
        public void ConfigureIsTakenOnceAndOnlyBeforeTheFirstOpen()
        {
            var red = Colour.FromRGB(0xFF, 0, 0);
            var blue = Colour.FromRGB(0, 0, 0xFF);
            // The grey that a default configuration uses for the info header, expected when
            // Configure comes too late.
            var grey = new Alert.Configuration().InfoModeColour;
            try
            {
                // Starts as if Alert had never been configured or opened, since earlier tests may
                // have opened alerts.
                ResetConfiguration();
                Assert.Throws<ArgumentNullException>(() => Alert.Configure(null));
                // The first Configure wins, so the blue one is ignored; UppercaseButtonText false
                // keeps the button text as written.
                Alert.Configure(new Alert.Configuration { InfoModeColour = red, UppercaseButtonText = false });
                Alert.Configure(new Alert.Configuration { InfoModeColour = blue });
                new Alert().WithTitle("T").WithPrimaryButton("ok").Open(activity);
                Assert.Equal(red, HeaderColour(Box));
                // Box[2] is the primary button, after the header and the title label.
                Assert.Equal("ok", ((XTextButton)Box[2]).Text);

                ResetConfiguration();
                // Once an alert has been opened, the later Configure is ignored and the default
                // grey stays.
                new Alert().WithTitle("T").Open(activity);
                Alert.Configure(new Alert.Configuration { InfoModeColour = blue });
                new Alert().WithTitle("T").Open(activity);
                Assert.Equal(grey, HeaderColour(Box));
            }
            finally
            {
                // Drops the red configuration so later tests see the defaults again.
                ResetConfiguration();
            }
        }

        [Fact]
        public async Task OpensFromAControllerAndFragments()
        {
            // Opens through each host type: a view controller and both Fragment kinds, all
            // pointing at the same activity.
            var controller = new XViewController(activity);
            var opened = new List<Task<int>>
            {
                new Alert().WithTitle("a").OpenAsync((IViewController)controller),
                new Alert().WithTitle("b").OpenAsync(new Fragment { Activity = activity }),
                new Alert().WithTitle("c").OpenAsync(new Android.Support.V4.App.Fragment { Activity = activity }),
            };

            new Alert().WithTitle("d").Open(controller);

            // Each alert opened in the same activity and was closed by the next.
            Assert.Equal(new[] { -1, -1, -1 }, await Task.WhenAll(opened));
            // Box[1] is the title label of alert d, the one left open.
            Assert.Equal("d", ((XLabel)Box[1]).Text);
            Assert.Equal(1, Content.ChildCount);
        }

        /// <summary>
        /// Puts Alert back as it was before any Configure or Open.
        /// </summary>
        private static void ResetConfiguration()
        {
            // These names must match Alert's private statics; for a renamed field GetField returns
            // null and this line throws.
            typeof(Alert).GetField("shown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            typeof(Alert).GetField("globalConfiguration", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
