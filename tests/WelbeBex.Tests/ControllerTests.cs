/*
 * Exercises the Android side of XViewController and XTabBarController against an Activity. It
 * covers the order of load, appearance and unload callbacks, child containment, presenting and
 * dismissing with completions, content controllers placed in the activity or a given view, and tab
 * bar titles, images, badges and selection. It also checks the CreateView and AsNative helpers.
 * RecordingController writes every callback into one list shared by all the controllers in a test,
 * so the interleaving between parent, child and sibling controllers can be asserted as a single
 * sequence. xUnit creates a new ControllerTests for each test, so each test starts with an empty
 * log and a new Activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using WelbeBex.Xplat;
using WelbeBex.Xplat.UI;
using WelbeBex.Xplat.UI.Droid;
using Xunit;

namespace WelbeBex.Tests
{
    /// <summary>
    /// A controller titled with its name that logs "name callback" for the load callbacks and the
    /// shared appearance and unload callbacks into a list that several controllers share.
    /// </summary>
    public class RecordingController : XViewController
    {
        private readonly string name;
        private readonly List<string> log;

        public RecordingController(Activity activity, string name, List<string> log)
            : base(activity)
        {
            this.name = name;
            this.log = log;
            Title = name;
        }

        public override void OnViewLoadedShared() => Add("loaded");
        public override void OnViewLoadedNative() => Add("loaded native");
        public override void OnAfterViewLoadedShared() => Add("after loaded");
        public override void OnAfterViewLoadedNative() => Add("after loaded native");
        public override void OnViewAppearingShared(bool animated) => Add("appearing");
        public override void OnViewAppearedShared(bool animated) => Add("appeared");
        public override void OnViewDisappearingShared(bool animated) => Add("disappearing");
        public override void OnViewDisappearedShared(bool animated) => Add("disappeared");
        public override void OnViewUnloadedShared() => Add("unloaded");

        /// <summary>
        /// The four load callbacks in the order a first view load logs them: shared before native,
        /// then the after-loaded pair in the same order.
        /// </summary>
        public static string[] Loaded(string name) => new[] { name + " loaded", name + " loaded native", name + " after loaded", name + " after loaded native" };

        /// <summary>
        /// Waits until the main looper has run everything posted to it so far.
        /// </summary>
        public static void FlushMainLooper()
        {
            var done = new ManualResetEventSlim();
            Async.DoOnMain(done.Set);
            // The test fails, instead of hanging, if the posted action hasn't run within 5
            // seconds.
            Assert.True(done.Wait(5000));
        }

        private void Add(string callback)
        {
            // Animated transitions can run callbacks on the main looper while the test thread
            // waits, so every addition to the shared list is taken under its lock.
            lock (log)
            {
                log.Add(name + " " + callback);
            }
        }
    }

    public class ControllerTests
    {
        private readonly List<string> log = new List<string>();
        private readonly Activity activity = new Activity();

        /// <summary>
        /// The activity's content frame, where content and presented controllers place their views.
        /// </summary>
        private ViewGroup Content => (ViewGroup)activity.FindViewById(Android.Resource.Id.Content);

        [Fact]
        public void ViewLoadsOnceWithTheLoadCallbacksInOrder()
        {
            var controller = new RecordingController(activity, "a", log);

            // View is created on first read and kept, so two reads give one view and the load
            // callbacks are logged only once.
            Assert.Same(controller.View, controller.View);
            Assert.Equal(RecordingController.Loaded("a"), log);
        }

        [Fact]
        public void AddedChildTakesPartInNestedTransitionsOfItsParent()
        {
            var parent = new RecordingController(activity, "p", log);
            var child = new RecordingController(activity, "c", log);

            parent.AddChildController(child);
            // The parent's appearance is forwarded to the loaded child, nested in the child's own.
            activity.SetContentController(parent);
            // The child is told of its move only after the parent is already on screen.
            child.DidMoveToParentController(parent);
            activity.RemoveContentController();

            Assert.Same(parent, child.ParentController);
            // Appearance finishes parent first (p appeared, then c appeared). Disappearance both
            // starts and ends child first. Unloading runs the parent before the child.
            Assert.Equal(RecordingController.Loaded("c").Append("c appearing")
                .Concat(RecordingController.Loaded("p"))
                .Concat(new[] { "p appearing", "p appeared", "c appeared", "c disappearing", "p disappearing", "c disappeared", "p disappeared", "p unloaded", "c unloaded" }), log);
        }

        [Fact]
        public void TransitionInTheOtherDirectionRestartsTheCount()
        {
            var parent = new RecordingController(activity, "p", log);
            var child = new RecordingController(activity, "c", log);
            activity.SetContentController(parent);
            // Here the child is added after the parent is already content, and the log from that
            // setup is cleared.
            parent.AddChildController(child);
            log.Clear();

            activity.RemoveContentController();

            // The removal gives the same sequence as when the child was added before the parent
            // appeared.
            Assert.Equal(new[] { "c disappearing", "p disappearing", "c disappeared", "p disappeared", "p unloaded", "c unloaded" }, log);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PresentAndDismissRunCallbacksAndCompletion(bool animated)
        {
            var presenting = new RecordingController(activity, "a", log);
            var presented = new RecordingController(activity, "b", log);
            var shown = new ManualResetEventSlim();
            var dismissed = new ManualResetEventSlim();

            // Completions are waited for through events because in the animated case they may run
            // later on the main looper.
            presenting.PresentController(presented, animated, shown.Set);
            Assert.True(shown.Wait(5000));
            // The presented view becomes the first child of the content frame and is fully opaque
            // once shown.
            Assert.Same(presented.View, Content.GetChildAt(0));
            Assert.Equal(1f, presented.View.Alpha);
            Assert.Same(presented, presenting.PresentedController);
            Assert.Same(presenting, presented.PresentingController);

            presenting.DismissController(animated, dismissed.Set);
            Assert.True(dismissed.Wait(5000));
            Assert.Equal(0, Content.ChildCount);
            Assert.Null(presenting.PresentedController);
            Assert.Null(presented.PresentingController);
            // Only b's callbacks appear, because presenting controller a never loads its own view
            // here.
            Assert.Equal(RecordingController.Loaded("b").Concat(new[] { "b appearing", "b appeared", "b disappearing", "b disappeared", "b unloaded" }), log);

            // Presented again without animation, the view shows in place.
            presenting.PresentController(presented, false);
            Assert.Equal((1f, 0f), (presented.View.Alpha, presented.View.TranslationY));
        }

        [Fact]
        public void CompletionCanDismissAndPresentAgain()
        {
            var presenting = new XViewController(activity);
            var first = new XViewController(activity);
            var second = new XViewController(activity);

            // Without animation the completions run before PresentController returns, so the
            // dismissal and the second presentation are done by the next line.
            presenting.PresentController(first, false, () => presenting.DismissController(false, () => presenting.PresentController(second, false)));

            Assert.Same(second, presenting.PresentedController);
            Assert.Null(first.PresentingController);
            Assert.Equal(1, Content.ChildCount);
            Assert.Same(second.View, Content.GetChildAt(0));
        }

        [Fact]
        public void DismissOnThePresentedControllerClosesIt()
        {
            var presenting = new XViewController(activity);
            var presented = new XViewController(activity);
            var dismissed = false;
            presenting.PresentController(presented, false);

            // Dismissing from the presented side closes it through its presenting controller and
            // clears both links.
            presented.DismissController(false, () => dismissed = true);

            Assert.True(dismissed);
            Assert.Null(presenting.PresentedController);
            Assert.Equal(0, Content.ChildCount);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ContentControllerAppearsInTheActivityOrParentAndGoesAway(bool inParent)
        {
            var controller = new RecordingController(activity, "a", log);
            // A null parent view means the activity's content frame is used.
            var parentView = inParent ? new FrameLayout(activity) : null;

            activity.SetContentController(controller, parentView);
            Assert.Same(controller.View, (parentView ?? Content).GetChildAt(0));
            Assert.Equal(RecordingController.Loaded("a").Concat(new[] { "a appearing", "a appeared" }), log);
            log.Clear();

            activity.RemoveContentController();
            Assert.Equal(new[] { "a disappearing", "a disappeared", "a unloaded" }, log);
        }

        /// <summary>
        /// The tab bar is configured before the controllers are set, and the tabs become the
        /// activity's content so that the first tab is loaded and shown.
        /// </summary>
        private XTabBarController CreateTabs(TabBarConfiguration configuration, params IViewController[] controllers)
        {
            var tabs = new XTabBarController(activity);
            tabs.ConfigureTabBar(configuration);
            tabs.Controllers = controllers;
            activity.SetContentController(tabs);
            return tabs;
        }

        /// <summary>
        /// The first child of the BottomNavigationView holds one item view per tab, in menu order.
        /// </summary>
        private static FrameLayout TabView(XTabBarController tabs, int index) => (FrameLayout)((ViewGroup)tabs.TabBar.BottomNavigationView.GetChildAt(0)).GetChildAt(index);

        /// <summary>
        /// Uses the menu size as the tab count, and the first TextView in each item view as its
        /// title.
        /// </summary>
        private static string[] TabTitles(XTabBarController tabs) => Enumerable.Range(0, tabs.TabBar.BottomNavigationView.Menu.Size()).Select(i => TabView(tabs, i).FindDescendant<TextView>().Text).ToArray();

        [Fact]
        public void TabsShowTitlesAndImagesTintedAsConfigured()
        {
            Image image = Bitmap.CreateBitmap(24, 24, Bitmap.Config.Argb8888);
            var first = new XViewController(activity) { Title = "A" };
            var second = new XViewController(activity) { Title = "B" };
            first.TabBarItem.Image = image;
            second.TabBarItem.Image = image;

            var tabs = CreateTabs(new TabBarConfiguration { SelectedIconColour = Colour.White }, first, second);

            Assert.Equal(new[] { "A", "B" }, TabTitles(tabs));
            // The selected first tab shows a different bitmap, as SelectedIconColour is set. The
            // unselected second tab keeps the original bitmap.
            Assert.NotSame((Bitmap)image, ((BitmapDrawable)TabView(tabs, 0).FindDescendant<ImageView>().Drawable).Bitmap);
            Assert.Same((Bitmap)image, ((BitmapDrawable)TabView(tabs, 1).FindDescendant<ImageView>().Drawable).Bitmap);
        }

        [Fact]
        public void SelectingATabShowsItsControllerWithAppearanceCallbacks()
        {
            var first = new RecordingController(activity, "a", log);
            var second = new RecordingController(activity, "b", log);
            var tabs = CreateTabs(new TabBarConfiguration(), first, second);
            // The first controller is selected without any explicit selection.
            Assert.Same(first, tabs.SelectedController);
            log.Clear();

            tabs.SelectedController = second;

            Assert.Equal(1, tabs.SelectedIndex);
            Assert.Null(first.View.Parent);
            Assert.NotNull(second.View.Parent);
            // Switching loads b, then interleaves: a disappearing, b appearing, b appeared, a
            // disappeared.
            Assert.Equal(RecordingController.Loaded("b").Concat(new[] { "a disappearing", "b appearing", "b appeared", "a disappeared" }), log);

            tabs.SelectedIndex = 0;
            Assert.Same(first, tabs.SelectedController);
            // An index past the last tab leaves the selection unchanged.
            tabs.SelectedIndex = 2;
            Assert.Same(first, tabs.SelectedController);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void TabTapRaisesTabBarItemActionedThatCanPreventSelection(bool prevent)
        {
            var tabs = CreateTabs(new TabBarConfiguration(), new XViewController(activity), new XViewController(activity));
            var actioned = -1;
            // The handler records the tapped index, and setting PreventSelection keeps the earlier
            // tab selected.
            tabs.TabBarItemActioned += (sender, e) =>
            {
                actioned = e.ItemIndex;
                e.PreventSelection = prevent;
            };

            // PerformClick on the item view goes through the same path as a tap on the tab.
            TabView(tabs, 1).PerformClick();

            Assert.Equal(1, actioned);
            Assert.Equal(prevent ? 0 : 1, tabs.SelectedIndex);
        }

        [Fact]
        public void BadgeShowsItsTrimmedValueAndHidesWhenEmpty()
        {
            var second = new XViewController(activity);
            var tabs = CreateTabs(new TabBarConfiguration(), new XViewController(activity), second);

            second.TabBarItem.BadgeValue = " 3 ";
            // The badge is the last TextView in the item view, and its text is the trimmed value,
            // so " 3 " shows as "3".
            var badge = TabView(tabs, 1).FindDescendants<TextView>().Last();
            Assert.Equal("3", badge.Text);
            Assert.Equal(ViewStates.Visible, badge.Visibility);

            second.TabBarItem.BadgeValue = null;
            // A null badge value makes the badge Invisible rather than Gone.
            Assert.Equal(ViewStates.Invisible, TabView(tabs, 1).FindDescendants<TextView>().Last().Visibility);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        public void ReplacedControllersGetNewTabsAndTheFirstIsShown(int shownIndex)
        {
            var a = new RecordingController(activity, "a", log);
            var b = new RecordingController(activity, "b", log);
            var c = new RecordingController(activity, "c", log);
            var d = new RecordingController(activity, "d", log);
            var tabs = CreateTabs(new TabBarConfiguration(), a, b);
            tabs.SelectedIndex = shownIndex;
            var shown = shownIndex == 0 ? a : b;
            log.Clear();

            // The old shown controller is detached, and the first new controller is selected
            // whichever tab was shown before.
            tabs.Controllers = new IViewController[] { c, d };

            Assert.Null(shown.ParentController);
            Assert.Same(tabs, c.ParentController);
            Assert.Equal(new IViewController[] { c, d }, tabs.Controllers);
            Assert.Equal(new[] { "c", "d" }, TabTitles(tabs));
            Assert.Same(c, tabs.SelectedController);
            Assert.Null(shown.View.Parent);
            Assert.NotNull(c.View.Parent);
            Assert.Equal(RecordingController.Loaded("c").Concat(new[] { shown.Title + " disappearing", "c appearing", "c appeared", shown.Title + " disappeared" }), log);

            log.Clear();
            // c stays first and shown, so no callbacks are logged.
            tabs.Controllers = new IViewController[] { c };
            Assert.Same(c, tabs.SelectedController);
            Assert.NotNull(c.View.Parent);
            Assert.Empty(log);
        }

        [Fact]
        public void RemovingATabBarContentEndsTheShownTabsTransition()
        {
            CreateTabs(new TabBarConfiguration(), new RecordingController(activity, "a", log), new RecordingController(activity, "b", log));
            log.Clear();

            activity.RemoveContentController();

            // Only the shown tab a takes part, and b, never loaded, logs nothing.
            Assert.Equal(new[] { "a disappearing", "a disappeared", "a unloaded" }, log);
        }

        [Fact]
        public void ControllersAndViewsAreMadeForTheActivityOfWhatTheyAreMadeFrom()
        {
            // Controllers made from a controller share its Activity, and CreateView runs the given
            // setup action on the new view.
            var controller = activity.CreateViewController<XViewController>();
            var label = controller.CreateView<ILabel>(view => view.Text = "made");

            Assert.Same(activity, controller.CreateViewController<XTabBarController>().Activity);
            Assert.Equal("made", label.Text);
            // Each source yields a view whose native Context is the activity: the activity itself,
            // a framework Fragment, a support Fragment, an existing native view, and a view made
            // through a controller.
            Assert.All(new IView[]
            {
                activity.CreateView<ILabel>(),
                new Fragment { Activity = activity }.CreateView<ILabel>(),
                new Android.Support.V4.App.Fragment { Activity = activity }.CreateView<ILabel>(),
                label.AsNative().CreateView<ILabel>(),
                label,
            }, view => Assert.Same(activity, view.AsNative().Context));
        }

        [Fact]
        public void AsNativeGivesTheViewAsTheNativeTypeOrThrows()
        {
            var label = activity.CreateView<ILabel>();

            // AsNative returns the same IView after running the action on its native TextView, and
            // asking for a native type the view doesn't have throws.
            Assert.Same(label, label.AsNative<TextView>(view => view.Text = "native"));
            Assert.Equal("native", label.Text);
            Assert.Throws<InvalidOperationException>(() => label.AsNative<ImageView>());
        }
    }
}
