/*
 * Converts density-independent (dp) and scale-independent (sp) sizes to whole pixels using the
 * system display metrics. It also adds helpers that attach a child to a layout with fresh layout
 * parameters, and helpers that find descendants by type. The AddView overloads build or adjust the
 * layout parameters, let an optional configurator change them, and only then attach them, so the
 * configurator's edits take effect. FindDescendants walks the view tree depth-first, and
 * FindDescendant takes its first hit or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;

namespace WelbeBex.Xplat.UI.Droid
{
    public static class DroidExtensions
    {
        /// <summary>
        /// Scales by the display density and rounds to the nearest pixel. At density 2.0, 10.dp()
        /// gives 20. At density 1.5, 3.dp() gives 4.5, which Math.Round takes to 4 because ties go
        /// to the even value.
        /// </summary>
        public static int dp(this int dips) // helper method that converts the input dp to pixel and returns the pixel value
        {
            var pixelValue = TypedValue.ApplyDimension(ComplexUnitType.Dip, dips, Android.Content.Res.Resources.System.DisplayMetrics);
            return (int)Math.Round(pixelValue);
        }

        public static int dp(this float dips) // helper method that converts the input dp to pixel and returns the pixel value
        {
            var pixelValue = TypedValue.ApplyDimension(ComplexUnitType.Dip, dips, Android.Content.Res.Resources.System.DisplayMetrics);
            return (int)Math.Round(pixelValue);
        }

        /// <summary>
        /// Works like dp but uses the scaled density, so the result also follows the user's
        /// font-size setting.
        /// </summary>
        public static int sp(this int sips) // helper method that converts the input sp to pixel and returns the pixel value
        {
            var pixelValue = TypedValue.ApplyDimension(ComplexUnitType.Sp, sips, Android.Content.Res.Resources.System.DisplayMetrics);
            return (int)Math.Round(pixelValue);
        }

        public static int sp(this float sips) // helper method that converts the input sp to pixel and returns the pixel value
        {
            var pixelValue = TypedValue.ApplyDimension(ComplexUnitType.Sp, sips, Android.Content.Res.Resources.System.DisplayMetrics);
            return (int)Math.Round(pixelValue);
        }

        public static void AddView(this FrameLayout frameLayout, View view, int width, int height, Action<FrameLayout.LayoutParams> configurator = null)
        {
            var layoutParams = new FrameLayout.LayoutParams(width, height);
            configurator?.Invoke(layoutParams);

            frameLayout.AddView(view, layoutParams);
        }

        public static void AddView(this LinearLayout linearLayout, View view, int width, int height, Action<LinearLayout.LayoutParams> configurator = null)
        {
            // Delegates with a weight of 0, so the child takes no share of the layout's leftover
            // space.
            linearLayout.AddView(view, width, height, 0, configurator);
        }

        public static void AddView(this LinearLayout linearLayout, View view, int width, int height, float weight, Action<LinearLayout.LayoutParams> configurator = null)
        {
            var layoutParams = new LinearLayout.LayoutParams(width, height, weight);
            configurator?.Invoke(layoutParams);

            linearLayout.AddView(view, layoutParams);
        }

        /// <summary>
        /// Adds the view first so the group gives it default layout parameters of its own kind,
        /// then resizes and configures those and reassigns them so the change is applied.
        /// TLayoutParams must match the kind of parameters the group creates.
        /// </summary>
        public static void AddView<TLayoutParams>(this ViewGroup viewGroup, View view, int width, int height, Action<TLayoutParams> configurator) where TLayoutParams : ViewGroup.LayoutParams
        {
            viewGroup.AddView(view);
            var layoutParams = view.LayoutParameters as TLayoutParams;
            layoutParams.Width = width;
            layoutParams.Height = height;
            configurator?.Invoke(layoutParams);

            view.LayoutParameters = layoutParams;
        }

        public static TView FindDescendant<TView>(this ViewGroup viewGroup) where TView : View
        {
            return viewGroup.FindDescendants<TView>().FirstOrDefault();
        }

        public static List<TView> FindDescendants<TView>(this ViewGroup viewGroup) where TView : View
        {
            var descendants = new List<TView>();
            Action<ViewGroup> finder = null;
            finder = parent =>
            {
                for (int i = 0; i < parent.ChildCount; i++)
                {
                    var child = parent.GetChildAt(i);
                    // A matching child is collected without searching inside it, so a match nested
                    // in another match is not returned. Non-matching groups are searched in child
                    // order, giving a depth-first, pre-order list that is empty when nothing
                    // matches.
                    if (child is TView)
                        descendants.Add((TView)child);
                    else if (child is ViewGroup)
                        finder((ViewGroup)child);
                }
            };

            // Start recursion from the given view.
            finder(viewGroup);

            return descendants;
        }
    }
}
