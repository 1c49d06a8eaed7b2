/*
 * Tracks which view controller supplies each Activity's content. It attaches the controller's view
 * inside an appearance transition and tears the controller down on removal.
 */
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using WelbeBex.Xplat.UI.Droid;

namespace WelbeBex.Xplat.UI
{
    class XActivityController
    {
        /// <summary>
        /// The dictionary is static and keyed by Activity, so an entry keeps both the activity and
        /// its controller alive until RemoveContentController removes it. Setting a controller
        /// again for the same activity replaces the entry.
        /// </summary>
        static readonly Dictionary<Activity, XViewController> activities = new Dictionary<Activity, XViewController>();

        internal static void SetContentController(Activity activity, XViewController viewController, ViewGroup parentView)
        {
            activities[activity] = viewController;

            viewController.BeginAppearanceTransition(true, false, false);

            // With a parent, the view is added to fill it; otherwise it becomes the activity's
            // whole content view.
            if (parentView != null)
                parentView.AddView(viewController.View, ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent);
            else
                activity.SetContentView(viewController.View);

            viewController.EndAppearanceTransition();
        }

        internal static XViewController GetContentController(Activity activity)
        {
            XViewController viewController;
            activities.TryGetValue(activity, out viewController);
            return viewController;
        }

        internal static void RemoveContentController(Activity activity)
        {
            var controller = GetContentController(activity);
            if (controller != null)
            {
                // Completes the transition before disposing the controller, and drops the entry
                // last. Nothing happens if the activity has no controller.
                controller.BeginAppearanceTransition(false, false, true);
                controller.EndAppearanceTransition();
                controller.Dispose(true);

                activities.Remove(activity);
            }
        }
    }
}
