/*
 * Manages one screen on Android: it lazily builds a container view, runs load, appear, disappear
 * and unload callbacks as shared-then-native pairs, keeps child controllers, and presents another
 * controller by laying its view over the activity's content area with a fade-and-slide animation.
 * Appearance changes are counted per direction, so nested begin and end pairs give one Will and
 * one Did callback, passed down to children with loaded views. Upward links (activity, parent,
 * navigation and presenting controllers) are weak; children and the presented controller are held
 * strongly. After a child is added, DidMoveToParentController must be called to finish its
 * appearance.
 */
using System;
using System.Collections.Generic;

using Android.Animation;
using Android.App;

namespace WelbeBex.Xplat.UI.Droid
{
    public class XViewController : IViewController, IDisposable
    {
        /// <summary>
        /// Milliseconds, used by both the present and the dismiss animation.
        /// </summary>
        private const int PresentAnimationDuration = 300;

        /// <summary>
        /// Children stay alive while this list holds them; each child points back only weakly.
        /// </summary>
        private readonly List<XViewController> childControllers = new List<XViewController>();
        /// <summary>
        /// Set once ViewDidLoad runs; the appearance and unload methods below do nothing until
        /// then.
        /// </summary>
        private bool viewDidLoad;
        /// <summary>
        /// Weak, so this controller doesn't keep the Activity alive; Activity reads null once it is
        /// collected or after Dispose clears this reference.
        /// </summary>
        private WeakReference<Activity> activityRef;
        private WeakReference<XNavigationController> navigationControllerRef;
        /// <summary>
        /// Both are created lazily by their getters below.
        /// </summary>
        private XTabBarItem tabBarItem;
        private XNavigationItem navigationItem;
        private WeakReference<XViewController> parentControllerRef;
        private WeakReference<IViewController> presentingControllerRef;
        /// <summary>
        /// The one controller currently presented by this one, held until its dismiss completes.
        /// </summary>
        private XViewController presentedController;
        private XContainerView view;
        private string title;
        /// <summary>
        /// Depth of nested begin calls for the current direction; 0 means no transition is open.
        /// </summary>
        private int appearanceTransitionStack;
        /// <summary>
        /// Values taken from the begin call that opened the current transition and reused by its
        /// final end.
        /// </summary>
        private bool appearanceTransitionIsAnimated;
        private bool appearanceTransitionIsForwarded;
        private bool viewIsAppearing;
        /// <summary>
        /// Set while a present or dismiss runs; other present or dismiss calls made meanwhile are
        /// dropped, completion included.
        /// </summary>
        private bool isUpdating;
        private bool disposed;

        public XViewController(Activity activity)
        {
            activityRef = new WeakReference<Activity>(activity);
        }

        public Activity Activity
        {
            get
            {
                Activity activity = null;
                activityRef?.TryGetTarget(out activity);
                return activity;
            }
        }
        internal bool IsViewLoaded => view != null;

        /// <summary>
        /// First access calls LoadView, then ViewDidLoad. LoadView overrides must call the base,
        /// since only it assigns the private field; otherwise this returns null and tries to load
        /// again on every access.
        /// </summary>
        public XContainerView View
        {
            get
            {
                if (!IsViewLoaded)
                {
                    LoadView();
                    ViewDidLoad();
                }
                return view;
            }
        }

        /// <summary>
        /// The getter returns a copy, so callers can loop over it while children are added or
        /// removed. The setter swaps the contents without setting parent links or running any
        /// appearance calls.
        /// </summary>
        internal XViewController[] ChildControllers
        {
            get
            {
                return childControllers.ToArray();
            }
            set
            {
                childControllers.Clear();
                childControllers.AddRange(value);
            }
        }

        /// <summary>
        /// An override returning false stops the begin and end transition methods from passing
        /// calls down to children, unless a begin forces it.
        /// </summary>
        internal virtual bool ShouldAutomaticallyForwardAppearanceMethods
        {
            get
            {
                return true;
            }
        }

        internal virtual void LoadView()
        {
            view = new XContainerView(Activity);
            view.SetBackgroundColor(Android.Graphics.Color.Transparent);
            // A clickable view consumes touches on its empty areas, so they don't fall through to
            // views beneath it, such as the presenter under a presented view.
            view.Clickable = true;
        }

        internal virtual void ViewDidLoad()
        {
            // The flag is set before any hook runs, so appearance calls triggered from a load hook
            // are delivered. Order: loaded shared, loaded native, then the after-loaded pair.
            viewDidLoad = true;

            OnViewLoadedShared();
            OnViewLoadedNative();

            OnAfterViewLoadedShared();
            OnAfterViewLoadedNative();
        }

        internal virtual void ViewWillAppear(bool animated)
        {
            if (viewDidLoad)
            {
                OnViewAppearingShared(animated);
                OnViewAppearingNative(animated);
            }
        }

        internal virtual void ViewDidAppear(bool animated)
        {
            if (viewDidLoad)
            {
                OnViewAppearedShared(animated);
                OnViewAppearedNative(animated);
            }
        }

        internal virtual void ViewWillDisappear(bool animated)
        {
            if (viewDidLoad)
            {
                OnViewDisappearingShared(animated);
                OnViewDisappearingNative(animated);
            }
        }

        internal virtual void ViewDidDisappear(bool animated)
        {
            if (viewDidLoad)
            {
                OnViewDisappearedShared(animated);
                OnViewDisappearedNative(animated);
            }
        }

        /// <summary>
        /// Reached from Dispose; runs the unload pair only for a loaded view.
        /// </summary>
        internal virtual void ViewDidUnload()
        {
            if (viewDidLoad)
            {
                OnViewUnloadedShared();
                OnViewUnloadedNative();
            }
        }

        /// <summary>
        /// The child's appearance begins before it joins the list, then the weak parent link is
        /// set. Nothing here ends that transition, so the caller must follow with
        /// DidMoveToParentController on the child.
        /// </summary>
        internal void AddChildControllerImpl(XViewController childController, bool viewAppearing, bool animated)
        {
            childController.WillMoveToParentControllerImpl(this, viewAppearing, animated);
            childControllers.Add(childController);
            childController.ParentController = this;
        }

        internal virtual void WillMoveToParentControllerImpl(XViewController parentController, bool viewAppearing, bool animated)
        {
            // A parent means appearing and null means disappearing; with viewAppearing false
            // nothing begins, and the later end is ignored because the count is 0.
            if (viewAppearing)
            {
                BeginAppearanceTransition(parentController != null, animated: animated);
            }
        }

        internal virtual void DidMoveToParentController(XViewController parentController)
        {
            EndAppearanceTransition();
        }

        internal void RemoveFromParentController()
        {
            // Needs a live parent: with none, the cast gives null and the next line throws. The
            // closing DidMoveToParentController(null) ends a transition the caller began, and is
            // ignored if none is open.
            var parent = (XViewController)ParentController;
            parent.childControllers.Remove(this);
            parentControllerRef = null;
            DidMoveToParentController(null);
        }

        internal virtual void BeginAppearanceTransition(bool isAppearing, bool animated, bool forceAutomaticallyForwardAppearanceMethods = false)
        {
            // Example: begin(true) at 0 sets the count to 1 and fires WillAppear; a second
            // begin(true) only raises it to 2; two ends bring it to 0 and fire DidAppear once. A
            // begin(false) while appearing resets the count to 1 and fires WillDisappear, dropping
            // the earlier appearing begins.
            if (appearanceTransitionStack == 0 || (appearanceTransitionStack > 0 && viewIsAppearing != isAppearing))
            {
                appearanceTransitionStack = 1;
                appearanceTransitionIsAnimated = animated;
                viewIsAppearing = isAppearing;
                // The matching end forwards exactly when this begin does.
                appearanceTransitionIsForwarded = ShouldAutomaticallyForwardAppearanceMethods || forceAutomaticallyForwardAppearanceMethods;

                if (appearanceTransitionIsForwarded)
                {
                    // Children get their Will call before this controller does; children without a
                    // loaded view are skipped, so their views aren't created here.
                    foreach (XViewController controller in ChildControllers)
                    {
                        if (controller.IsViewLoaded)
                        {
                            controller.BeginAppearanceTransition(isAppearing, animated);
                        }
                    }
                }

                if (viewIsAppearing)
                {
                    // Loading the view lets ViewWillAppear pass its loaded check; the disappearing
                    // branch doesn't load, so an unloaded controller gets no disappear calls.
                    _ = View;
                    ViewWillAppear(appearanceTransitionIsAnimated);
                }
                else
                {
                    ViewWillDisappear(appearanceTransitionIsAnimated);
                }
            }
            else
            {
                appearanceTransitionStack++;
            }
        }

        internal virtual void EndAppearanceTransition()
        {
            // An end with no open begin is ignored, so the count never drops below 0.
            if (appearanceTransitionStack > 0)
            {
                appearanceTransitionStack--;

                if (appearanceTransitionStack == 0)
                {
                    if (appearanceTransitionIsForwarded)
                    {
                        // Children get their Did call before this controller's own.
                        foreach (XViewController controller in ChildControllers)
                        {
                            if (controller.IsViewLoaded)
                            {
                                controller.EndAppearanceTransition();
                            }
                        }
                    }

                    if (viewIsAppearing)
                    {
                        ViewDidAppear(appearanceTransitionIsAnimated);
                    }
                    else
                    {
                        ViewDidDisappear(appearanceTransitionIsAnimated);
                    }
                }
            }
        }

        IContainerView IViewController.View => View;

        public virtual string Title
        {
            get
            {
                return title;
            }
            set
            {
                // Changes reach the navigation item only once it exists; the tab bar item copies
                // the title at creation and isn't updated afterwards.
                if (value != title)
                {
                    title = value;
                    if (navigationItem != null)
                    {
                        navigationItem.Title = value;
                    }
                }
            }
        }

        public virtual ITabBarItem TabBarItem
        {
            get
            {
                if (tabBarItem == null)
                {
                    tabBarItem = new XTabBarItem() { Title = Title };
                }
                return tabBarItem;
            }
        }

        public virtual INavigationItem NavigationItem
        {
            get
            {
                if (navigationItem == null)
                {
                    // Created on first read with the current title; after that the Title setter
                    // keeps it updated.
                    navigationItem = new XNavigationItem() { Title = Title };
                }
                return navigationItem;
            }
        }

        public virtual ITabBarController TabBarController
        {
            get
            {
                // Walks up the weak parent chain starting at the parent, not this controller, and
                // returns the nearest XTabBarController, or null.
                XViewController controller = null;
                parentControllerRef?.TryGetTarget(out controller);
                while (controller != null && !(controller is XTabBarController))
                {
                    controller = controller.ParentController as XViewController;
                }
                return controller as XTabBarController;
            }
        }

        public virtual INavigationController NavigationController
        {
            get
            {
                // An explicitly set navigation controller that is still alive wins; otherwise the
                // nearest XNavigationController ancestor is found as in TabBarController.
                if (navigationControllerRef != null && navigationControllerRef.TryGetTarget(out XNavigationController navigationController))
                {
                    return navigationController;
                }

                XViewController controller = null;
                parentControllerRef?.TryGetTarget(out controller);
                while (controller != null && !(controller is XNavigationController))
                {
                    controller = controller.ParentController as XViewController;
                }
                return controller as XNavigationController;
            }
            internal set
            {
                // A value that isn't an XNavigationController throws on the cast; null stores an
                // empty reference, so the getter falls back to the ancestor walk.
                navigationControllerRef = new WeakReference<XNavigationController>((XNavigationController)value);
            }
        }

        public virtual IViewController ParentController
        {
            get
            {
                // Null when never set, after RemoveFromParentController, or once the parent has
                // been collected.
                XViewController controller = null;
                parentControllerRef?.TryGetTarget(out controller);
                return controller;
            }
            private set
            {
                parentControllerRef = new WeakReference<XViewController>((XViewController)value);
            }
        }

        public virtual IViewController PresentedController
        {
            get
            {
                return presentedController;
            }
        }

        public virtual IViewController PresentingController
        {
            get
            {
                // Falls back to the enclosing navigation controller's presenter, then the tab bar
                // controller's. Example: A presents navigation controller N holding B; B has no
                // presenter of its own, so it reports N's presenter, A.
                IViewController controller = null;
                presentingControllerRef?.TryGetTarget(out controller);
                if (controller == null)
                {
                    controller = NavigationController?.PresentingController;
                }
                if (controller == null)
                {
                    controller = TabBarController?.PresentingController;
                }
                return controller;
            }
            internal set
            {
                presentingControllerRef = new WeakReference<IViewController>(value);
            }
        }

        public virtual bool HidesBottomBarWhenPushed { get; set; }

        /// <summary>
        /// Each hook here only logs; subclasses override them, and every caller in this class runs
        /// the shared hook before the native one.
        /// </summary>
        public virtual void OnViewLoadedShared()
        {
            Log.Verbose($"OnViewLoadedShared: {this}");
        }

        public virtual void OnViewLoadedNative()
        {
            Log.Verbose($"OnViewLoadedNative: {this}");
        }

        public virtual void OnAfterViewLoadedShared()
        {
            Log.Verbose($"OnAfterViewLoadedShared: {this}");
        }

        public virtual void OnAfterViewLoadedNative()
        {
            Log.Verbose($"OnAfterViewLoadedNative: {this}");
        }

        public virtual void OnViewAppearingShared(bool animated)
        {
            Log.Verbose($"OnViewAppearingShared: {this}");
        }

        public virtual void OnViewAppearingNative(bool animated)
        {
            Log.Verbose($"OnViewAppearingNative: {this}");
        }

        public virtual void OnViewAppearedShared(bool animated)
        {
            Log.Verbose($"OnViewAppearedShared: {this}");
        }

        public virtual void OnViewAppearedNative(bool animated)
        {
            Log.Verbose($"OnViewAppearedNative: {this}");
        }

        public virtual void OnViewDisappearingShared(bool animated)
        {
            Log.Verbose($"OnViewDisappearingShared: {this}");
        }

        public virtual void OnViewDisappearingNative(bool animated)
        {
            Log.Verbose($"OnViewDisappearingNative: {this}");
        }

        public virtual void OnViewDisappearedShared(bool animated)
        {
            Log.Verbose($"OnViewDisappearedShared: {this}");
        }

        public virtual void OnViewDisappearedNative(bool animated)
        {
            Log.Verbose($"OnViewDisappearedNative: {this}");
        }

        /// <summary>
        /// Reached from ViewDidUnload during Dispose, and called directly by DismissController.
        /// </summary>
        public virtual void OnViewUnloadedShared()
        {
            Log.Verbose($"OnViewUnloadedShared: {this}");
        }

        public virtual void OnViewUnloadedNative()
        {
            Log.Verbose($"OnViewUnloadedNative: {this}");
        }

        public virtual void PresentController(IViewController controllerToPresent, bool animated, Action completion = null)
        {
            // Ignored, completion included, while another present or dismiss runs; a target that
            // isn't an XViewController throws on the cast.
            if (!isUpdating)
            {
                isUpdating = true;
                XViewController descendantController = (XViewController)controllerToPresent;
                descendantController.PresentingController = this;
                // The view goes into the activity's content frame, above whatever is already
                // there.
                var decor = (Android.Views.ViewGroup)Activity.FindViewById(Android.Resource.Id.Content);
                // Reading View loads the presented controller if needed, so its load hooks run
                // before the appearing ones. The hooks are called directly rather than through a
                // transition, so the presented controller's children are sent nothing.
                Android.Views.View view = (Android.Views.View)controllerToPresent.View;
                descendantController.OnViewAppearingShared(animated);
                descendantController.OnViewAppearingNative(animated);
                decor.AddView(view);
                // Set before completion can run, so a completion sees the presented controller
                // and an animated present has it while still running.
                presentedController = descendantController;
                Action complete = delegate ()
                {
                    descendantController.OnViewAppearedShared(animated);
                    descendantController.OnViewAppearedNative(animated);
                    // isUpdating stays set until the appeared hooks have run, which for an
                    // animated present is when the animation ends.
                    isUpdating = false;
                    completion?.Invoke();
                };
                if (animated)
                {
                    // Starts fully transparent and 100dp lower, then moves to opaque at its
                    // resting place over 300 ms.
                    view.Alpha = 0;
                    view.TranslationY = DroidExtensions.dp(100);

                    AnimatorSet set = new AnimatorSet();
                    set.SetDuration(PresentAnimationDuration);
                    set.Play(ObjectAnimator.OfFloat(view, "alpha", 1))
                       .With(ObjectAnimator.OfFloat(view, "translationY", 0));

                    set.AnimationEnd += delegate (object s, EventArgs e)
                    {
                        complete();
                    };
                    set.Start();
                }
                else
                {
                    complete();
                }
            }
        }

        public virtual void DismissController(bool animated, Action completion = null)
        {
            // Dismisses the controller this one presented. Called on the presented controller
            // itself, which has presented nothing, it forwards to its presenter. Example: A
            // presents B; B.DismissController finds nothing and calls A.DismissController, which
            // removes B.
            if (!isUpdating)
            {
                var presented = presentedController;
                if (presented != null)
                {
                    var visibleController = presented;
                    if (presented is XNavigationController navigationController)
                    {
                        // For a presented navigation controller, its top controller also gets the
                        // disappear and unload hooks, since nothing here passes them down.
                        visibleController = (XViewController)navigationController.TopController;
                    }
                    var controllerView = presented.View;
                    if (controllerView != null)
                    {
                        isUpdating = true;
                        Action complete = delegate ()
                        {
                            (controllerView.Parent as Android.Views.ViewGroup)?.RemoveView(controllerView);
                            // The dismiss animation's end values are undone, so a later present
                            // without animation shows the view in place.
                            controllerView.Alpha = 1;
                            controllerView.TranslationY = 0;
                            presented.OnViewDisappearedShared(animated);
                            presented.OnViewDisappearedNative(animated);
                            presented.OnViewUnloadedShared();
                            presented.OnViewUnloadedNative();
                            if (visibleController != presented)
                            {
                                visibleController?.OnViewDisappearedShared(animated);
                                visibleController?.OnViewDisappearedNative(animated);
                                visibleController?.OnViewUnloadedShared();
                                visibleController?.OnViewUnloadedNative();
                            }
                            // With this link cleared, the controller's PresentingController falls
                            // back to the container lookups again.
                            presented.PresentingController = null;
                            presented = null;
                            presentedController = null;
                            isUpdating = false;
                            completion?.Invoke();
                        };
                        // Disappearing hooks run before any animation starts; disappeared and
                        // unload hooks run in complete, after the view has been removed.
                        presented.OnViewDisappearingShared(animated);
                        presented.OnViewDisappearingNative(animated);
                        if (visibleController != presented)
                        {
                            visibleController?.OnViewDisappearingShared(animated);
                            visibleController?.OnViewDisappearingNative(animated);
                        }
                        if (animated)
                        {
                            // Reverses the present animation: from opaque in place to transparent
                            // and 100dp lower.
                            controllerView.Alpha = 1;
                            AnimatorSet set = new AnimatorSet();
                            set.SetDuration(PresentAnimationDuration);
                            set.Play(ObjectAnimator.OfFloat(controllerView, "alpha", 0))
                                .With(ObjectAnimator.OfFloat(controllerView, "translationY", DroidExtensions.dp(100)));

                            set.AnimationEnd += delegate (object s, EventArgs e)
                            {
                                complete();
                            };
                            set.Start();
                        }
                        else
                        {
                            complete();
                        }
                    }
                }
                else
                {
                    // With no presenter either, nothing happens and completion is never called.
                    PresentingController?.DismissController(animated, completion);
                }
            }
        }

        public virtual void AddChildController(IViewController childController)
        {
            // Always begins an appearing, non-animated transition on the child, whether or not
            // this controller is on screen; DidMoveToParentController on the child ends it.
            AddChildControllerImpl((XViewController)childController, true, false);
        }

        public virtual void DidMoveToParentController(IViewController parentController)
        {
            // Interface entry point; a parent that isn't an XViewController throws on the cast.
            DidMoveToParentController((XViewController)parentController);
        }

        /// <summary>
        /// Runs its body once; later calls only log. Unload hooks run only when disposing is true,
        /// and children are disposed with the same flag. Clearing the view and activity makes
        /// Activity read null afterwards, while the child list is kept.
        /// </summary>
        internal void Dispose(bool disposing)
        {
            Log.Debug($"Dispose({disposing}): {this}");
            if (!disposed)
            {
                if (disposing)
                {
                    ViewDidUnload();
                }

                foreach (XViewController controller in childControllers)
                {
                    controller.Dispose(disposing);
                }

                view = null;
                activityRef = null;
                disposed = true;
            }
        }

        void IDisposable.Dispose()
        {
            // The public path always passes disposing true.
            Dispose(disposing: true);
        }

        public override string ToString()
        {
            // Used by the lifecycle log lines; the title comes from the virtual Title property.
            return $"<{GetType().FullName}, hash: {GetHashCode()}, title: '{Title}'>";
        }
    }
}
