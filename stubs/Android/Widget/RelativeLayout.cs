// Stand-in for Android's Android.Widget.RelativeLayout: rules held on its layout params, so the project builds and runs off Android.
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public enum LayoutRules
    {
        AlignParentLeft = 9,
        AlignParentRight = 11,
        CenterInParent = 13,
        CenterVertical = 15
    }

    public class RelativeLayout : ViewGroup
    {
        public new class LayoutParams : ViewGroup.MarginLayoutParams
        {
            private readonly Dictionary<LayoutRules, int> rules = new Dictionary<LayoutRules, int>();

            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }

            public virtual void AddRule(LayoutRules verb)
            {
                rules[verb] = -1;
            }

            public virtual void RemoveRule(LayoutRules verb)
            {
                rules.Remove(verb);
            }

            /// <summary>
            /// Builds a new 16-slot array on each call, 0 for unset rules, so writes change
            /// nothing; Android returns its own longer array.
            /// </summary>
            public int[] GetRules()
            {
                var all = new int[16];
                foreach (var rule in rules)
                    all[(int)rule.Key] = rule.Value;
                return all;
            }
        }

        public RelativeLayout(Context context) : base(context)
        {
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
        {
            return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        }

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p)
        {
            return p as LayoutParams ?? new LayoutParams(p);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }
}
