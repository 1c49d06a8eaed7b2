/*
 * Gives the cross-platform UI layer its Android-side entry points. Each overload takes whatever
 * host the caller has (context, activity, fragment, view controller or view), pulls out its
 * Android Context or Activity, and forwards to one shared implementation. View controllers are
 * built by reflection, content controllers go through XActivityController, views go through
 * ViewFactory, and alerts are opened against the host's activity. It also maps Glide's data source
 * onto the library's ImageCacheSource.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Bumptech.Glide.Load;
using WelbeBex.Xplat.UI.Droid;

namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// Extensions.
    /// </summary>
    public static class DroidExtensions
    {
        /// <summary>
        /// Calls a public constructor of TViewController that takes the context as its single
        /// argument. A type without such a constructor fails at run time rather than at compile
        /// time.
        /// </summary>
        public static TViewController CreateViewController<TViewController>(this Context context)
            where TViewController : XViewController
            => (TViewController)System.Activator.CreateInstance(typeof(TViewController), context);

        /// <summary>
        /// Builds the new controller on the same activity as the existing controller.
        /// </summary>
        public static TViewController CreateViewController<TViewController>(this XViewController viewController)
            where TViewController : XViewController
            => CreateViewController<TViewController>(viewController.Activity);

        /// <summary>
        /// The controller must be an XViewController, because it is cast directly.
        /// </summary>
        public static void SetContentController(this Activity activity, IViewController controller, ViewGroup parentView = null)
            => XActivityController.SetContentController(activity, (XViewController)controller, parentView);

        public static void RemoveContentController(this Activity activity)
            => XActivityController.RemoveContentController(activity);

        public static TView CreateView<TView>(this Activity activity, ViewConfigurationDelegate<TView> configurationDelegate = null) where TView : class, IView
        {
            return ViewFactory.CreateView(activity, configurationDelegate);
        }

        /// <summary>
        /// Both fragment overloads create the view on the fragment's current Activity, so they need
        /// the fragment to be attached.
        /// </summary>
        public static TView CreateView<TView>(this Fragment fragment, ViewConfigurationDelegate<TView> configurationDelegate = null) where TView : class, IView
        {
            return ViewFactory.CreateView(fragment.Activity, configurationDelegate);
        }

        public static TView CreateView<TView>(this Android.Support.V4.App.Fragment fragment, ViewConfigurationDelegate<TView> configurationDelegate = null) where TView : class, IView
        {
            return ViewFactory.CreateView(fragment.Activity, configurationDelegate);
        }

        public static TView CreateView<TView>(this XViewController viewController, ViewConfigurationDelegate<TView> configurationDelegate = null) where TView : class, IView
        {
            return ViewFactory.CreateView(viewController.Activity, configurationDelegate);
        }

        public static TView CreateView<TView>(this View view, ViewConfigurationDelegate<TView> configurationDelegate = null) where TView : class, IView
        {
            return ViewFactory.CreateView(view.Context, configurationDelegate);
        }

        public static void Open(this Alert alert, XViewController fromViewController)
        {
            alert.Open(fromViewController.Activity);
        }

        public static void Open(this Alert alert, Fragment fromFragment)
        {
            alert.Open(fromFragment.Activity);
        }

        public static void Open(this Alert alert, Android.Support.V4.App.Fragment fromFragment)
        {
            alert.Open(fromFragment.Activity);
        }

        /// <summary>
        /// Casts to XViewController and reuses that overload, so other IViewController
        /// implementations are not accepted.
        /// </summary>
        public static void Open(this Alert alert, IViewController fromViewController)
        {
            Open(alert, (XViewController)fromViewController);
        }

        /// <summary>
        /// The returned int comes from Alert.OpenAsync on the activity; these overloads only change
        /// which host is passed.
        /// </summary>
        public static async Task<int> OpenAsync(this Alert alert, XViewController fromViewController)
        {
            return await alert.OpenAsync(fromViewController.Activity);
        }

        public static async Task<int> OpenAsync(this Alert alert, Fragment fromFragment)
        {
            return await alert.OpenAsync(fromFragment.Activity);
        }

        public static async Task<int> OpenAsync(this Alert alert, Android.Support.V4.App.Fragment fromFragment)
        {
            return await alert.OpenAsync(fromFragment.Activity);
        }

        public static async Task<int> OpenAsync(this Alert alert, IViewController fromViewController)
        {
            return await OpenAsync(alert, (XViewController)fromViewController);
        }

        internal static ImageCacheSource ToImageCacheSource(this DataSource dataSource)
        {
            // Disk caches and local data map to LocalStorage, the memory cache maps to Memory, and
            // any other source, such as a remote fetch, maps to Uncached.
            if (dataSource == DataSource.DataDiskCache ||
                dataSource == DataSource.Local ||
                dataSource == DataSource.ResourceDiskCache)
                return ImageCacheSource.LocalStorage;
            if (dataSource == DataSource.MemoryCache)
                return ImageCacheSource.Memory;
            return ImageCacheSource.Uncached;
        }
    }
}
