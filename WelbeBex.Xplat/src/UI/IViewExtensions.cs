/*
 * Casts a cross-platform view to its native type, throwing instead of returning null when the cast
 * fails.
 */
using System;
using Android.Views;

namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// Extensions for <see cref="IView"/>.
    /// </summary>
    public static class IViewExtensions
    {
        public static TView AsNative<TView>(this IView view, ViewConfigurationDelegate<TView> configurationDelegate = null) where
            TView : class
        {
            // Attempt cast it to a native view.
            var casted = view as TView;
            // The InvalidOperationException names both the actual and the requested types, and the
            // optional delegate runs only when the cast succeeds.
            if (casted == null)
                throw new InvalidOperationException(
                    $"View of type '{view.GetType()}' could not be cast to type {typeof(TView)}");

            configurationDelegate?.Invoke(casted);

            return casted;
        }

        /// <summary>
        /// Non-generic form that targets Android's View base type.
        /// </summary>
        public static View AsNative(this IView view, ViewConfigurationDelegate<View> configurationDelegate = null)
        {
            return AsNative<View>(view, configurationDelegate);
        }
    }
}
