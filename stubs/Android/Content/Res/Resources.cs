// Stand-in for Android's Android.Content.Res.Resources: display metrics and the few support resources the code asks for.
using System.Collections.Generic;
using Android.Util;

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        private static readonly Dictionary<string, int> identifiers = new Dictionary<string, int>
        {
            { "abc_ic_ab_back_material", 0x7f020001 },
            { "abc_ic_ab_back_mtrl_am_alpha", 0x7f020002 },
            { "design_bottom_navigation_height", 0x7f050001 }
        };

        public static Resources System { get; } = new Resources();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        public int GetIdentifier(string name, string defType, string defPackage)
        {
            identifiers.TryGetValue(name, out var id);
            return id;
        }

        /// <summary>
        /// Only the bottom navigation height is known; any other id throws, as on Android.
        /// </summary>
        public int GetDimensionPixelSize(int id)
        {
            if (id != identifiers["design_bottom_navigation_height"])
                throw new NotFoundException(id);
            return (int)(TypedValue.ApplyDimension(ComplexUnitType.Dip, 56, DisplayMetrics) + 0.5f);
        }

        /// <summary>
        /// True for the ids of the drawables that GetIdentifier hands out.
        /// </summary>
        internal static bool IsDrawable(int id)
        {
            return id == identifiers["abc_ic_ab_back_material"] || id == identifiers["abc_ic_ab_back_mtrl_am_alpha"];
        }

        public class NotFoundException : System.Exception
        {
            public NotFoundException(int id) : base("Resource ID #0x" + id.ToString("x"))
            {
            }
        }
    }
}
