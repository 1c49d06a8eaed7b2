/*
 * Tests XNavigationController on an Android Activity: each test builds one through
 * CreateNavigation, pushes or pops controllers with the flag false, and then checks the bar. The
 * Part, TitleLabel and ShownButton helpers reach the title and button holders by child index.
 * RecordingController instances write lifecycle events into the shared log, so a test clears it
 * just before the step whose order it asserts. The last test nests the navigation controller in an
 * XTabBarController to check that the tab bar's visibility follows the top controller.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using WelbeBex.Xplat.UI;
using WelbeBex.Xplat.UI.Droid;
using Xunit;

namespace WelbeBex.Tests
{
    public class NavigationTests
    {
        /// <summary>
        /// Every RecordingController in a test appends to this list; xUnit builds a new class
        /// instance per test, so it starts empty each time.
        /// </summary>
        private readonly List<string> log = new List<string>();
        private readonly Activity activity = new Activity();

        /// <summary>
        /// The bar's content row: left button holder, title holder, right button holder.
        /// </summary>
        private static ViewGroup Part(XNavigationController navigation, int index) => (ViewGroup)((ViewGroup)navigation.NavigationBar.GetChildAt(0)).GetChildAt(index);

        /// <summary>
        /// The title label is the first child of the middle holder (index 1); the cast throws if
        /// the bar's layout puts something else there.
        /// </summary>
        private static XLabel TitleLabel(XNavigationController navigation) => (XLabel)Part(navigation, 1).GetChildAt(0);

        /// <summary>
        /// The button of a holder that shows: an image button, a text button or a custom view holder.
        /// </summary>
        private static View ShownButton(XNavigationController navigation, int index)
        {
            var holder = Part(navigation, index);
            Assert.Equal(ViewStates.Visible, holder.Visibility);
            // Single throws when no child or more than one child is visible, so this also checks
            // that a holder shows exactly one form of button.
            return Enumerable.Range(0, holder.ChildCount).Select(holder.GetChildAt).Single(view => view.Visibility == ViewStates.Visible);
        }

        /// <summary>
        /// The bar is configured before the navigation controller becomes the activity's content.
        /// </summary>
        private XNavigationController CreateNavigation(NavigationBarConfiguration configuration, out RecordingController root)
        {
            root = new RecordingController(activity, "root", log);
            var navigation = new XNavigationController(activity, root);
            navigation.ConfigureNavigationBar(configuration);
            activity.SetContentController(navigation);
            return navigation;
        }

        [Fact]
        public void PushAndPopSwapTheControllerTitleAndBackArrow()
        {
            var navigation = CreateNavigation(new NavigationBarConfiguration(), out var root);
            var next = new RecordingController(activity, "next", log);
            // The root's name is expected as its title, and the root shows no back arrow because
            // there is nothing to pop to.
            Assert.Equal("root", TitleLabel(navigation).Text);
            Assert.Null(navigation.NavigationBar.NavigationIcon);
            // Cleared so that setup's own lifecycle events are left out of the push assertion.
            log.Clear();

            navigation.PushController(next, false);
            Assert.Same(next, navigation.TopController);
            Assert.Same(navigation, next.NavigationController);
            Assert.Equal("next", TitleLabel(navigation).Text);
            Assert.NotNull(navigation.NavigationBar.NavigationIcon);
            // After the push, only the new controller's view stays attached.
            Assert.Null(root.View.Parent);
            Assert.NotNull(next.View.Parent);
            // Expected order: the outgoing root starts disappearing, next loads its view
            // (RecordingController.Loaded gives those entries), appears fully, and only then does
            // root finish disappearing.
            Assert.Equal(new[] { "root disappearing" }.Concat(RecordingController.Loaded("next")).Concat(new[] { "next appearing", "next appeared", "root disappeared" }), log);
            log.Clear();

            navigation.PopController(false);
            Assert.Same(root, navigation.TopController);
            Assert.Null(next.ParentController);
            Assert.Equal("root", TitleLabel(navigation).Text);
            Assert.Null(navigation.NavigationBar.NavigationIcon);
            // The pop mirrors the push, with no load entries because root's view already exists.
            Assert.Equal(new[] { "next disappearing", "root appearing", "root appeared", "next disappeared" }, log);

            // Popping at the root leaves root on top, so the stack never empties.
            navigation.PopController(false);
            Assert.Same(root, navigation.TopController);
        }

        [Fact]
        public void BackArrowPopsOnce()
        {
            var navigation = CreateNavigation(new NavigationBarConfiguration(), out _);
            var middle = new XViewController(activity) { Title = "middle" };
            navigation.PushController(middle, false);
            navigation.PushController(new XViewController(activity), false);

            // With three controllers stacked, one click on the bar's image button (the back arrow)
            // must pop a single level. The main looper is flushed before the asserts, because the
            // test expects the click's effect only after that flush.
            navigation.NavigationBar.FindDescendant<AppCompatImageButton>().PerformClick();
            RecordingController.FlushMainLooper();

            Assert.Same(middle, navigation.TopController);
            Assert.Equal("middle", TitleLabel(navigation).Text);
        }

        [Fact]
        public void BarButtonsShowTitleTintedImageOrCustomViewAndRunTheirHandlers()
        {
            // The white tint is checked against the left button's text colour below.
            var navigation = CreateNavigation(new NavigationBarConfiguration { ButtonTintColour = Colour.White }, out _);
            Image image = Bitmap.CreateBitmap(24, 24, Bitmap.Config.Argb8888);
            var taps = new List<string>();
            var left = new XBarButtonItem { Title = "Edit" };
            var right = new XBarButtonItem { Image = image };
            left.Actioned += (sender, e) => taps.Add("left");
            right.Actioned += (sender, e) => taps.Add("right");
            var next = new XViewController(activity);
            next.NavigationItem.LeftBarButtonItem = left;
            next.NavigationItem.RightBarButtonItem = right;

            navigation.PushController(next, false);
            // A titled item shows as an XLabel in the left holder (index 0); an item with an image
            // shows as an XImageButton in the right holder (index 2).
            var leftButton = (XLabel)ShownButton(navigation, 0);
            var rightButton = (XImageButton)ShownButton(navigation, 2);
            leftButton.PerformClick();
            rightButton.PerformClick();

            // A left button takes the place of the back arrow.
            Assert.Null(navigation.NavigationBar.NavigationIcon);
            Assert.Equal("Edit", leftButton.Text);
            Assert.Equal(Colour.White, leftButton.TextColour);
            // The right button is not showing the bitmap it was given.
            Assert.NotSame((Bitmap)image, (Bitmap)rightButton.Image);
            Assert.Equal(new[] { "left", "right" }, taps);

            var custom = activity.CreateView<ITextButton>();
            // Replacing the item on the controller that is already shown must update the bar
            // without a push; a custom view sits as the first child of its own holder.
            next.NavigationItem.RightBarButtonItem = new XBarButtonItem { CustomView = custom };
            Assert.Same(custom, ((ViewGroup)ShownButton(navigation, 2)).GetChildAt(0));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TitleCentresOnlyWhenAligned(bool centred)
        {
            var navigation = CreateNavigation(new NavigationBarConfiguration(), out _);

            navigation.NavigationBar.TitleCenterAligned = centred;

            var gravity = ((FrameLayout.LayoutParams)TitleLabel(navigation).LayoutParameters).Gravity;
            // When centred, the gravity has CenterHorizontal and the title holder has no left
            // padding; when not centred, it has neither.
            Assert.Equal(centred, gravity.HasFlag(GravityFlags.CenterHorizontal));
            Assert.Equal(centred, Part(navigation, 1).PaddingLeft == 0);
        }

        [Fact]
        public void ChangesToTheTopItemRedrawTheBar()
        {
            var navigation = CreateNavigation(new NavigationBarConfiguration(), out var root);
            var next = new XViewController(activity);
            var button = new XBarButtonItem { Title = "Go" };
            navigation.PushController(next, false);
            // The button is set after the push, so the bar must follow later changes to the top
            // item.
            next.NavigationItem.RightBarButtonItem = button;

            next.Title = "renamed";
            button.Title = "Went";
            // The hidden root's new title only shows once a pop makes root the top controller
            // again.
            root.Title = "hidden";

            Assert.Equal("renamed", TitleLabel(navigation).Text);
            Assert.Equal("Went", ((XLabel)ShownButton(navigation, 2)).Text);
            navigation.PopController(false);
            Assert.Equal("hidden", TitleLabel(navigation).Text);
        }

        [Fact]
        public void TabBarIsGoneWhileTheTopControllerHidesIt()
        {
            var tabs = new XTabBarController(activity);
            var navigation = new XNavigationController(activity, new XViewController(activity));
            tabs.Controllers = new IViewController[] { navigation };
            activity.SetContentController(tabs);

            // Pushing a controller that hides the bottom bar sets the tab bar to Gone, not
            // Invisible, and the pop brings it back.
            navigation.PushController(new XViewController(activity) { HidesBottomBarWhenPushed = true }, false);
            Assert.Equal(ViewStates.Gone, tabs.TabBar.Visibility);

            navigation.PopController(false);
            Assert.Equal(ViewStates.Visible, tabs.TabBar.Visibility);
        }
    }
}
