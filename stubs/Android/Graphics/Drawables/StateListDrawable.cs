// Stand-in for Android's Android.Graphics.Drawables.StateListDrawable: the state sets and drawables held in order.
using System.Collections.Generic;

namespace Android.Graphics.Drawables
{
    public class StateListDrawable : Drawable
    {
        private readonly List<int[]> stateSets = new List<int[]>();
        private readonly List<Drawable> drawables = new List<Drawable>();

        public int StateCount => drawables.Count;

        /// <summary>
        /// Only records the pair; Android also picks the drawable matching the current state.
        /// </summary>
        public void AddState(int[] stateSet, Drawable drawable)
        {
            stateSets.Add(stateSet);
            drawables.Add(drawable);
        }

        public int[] GetStateSet(int index)
        {
            return stateSets[index];
        }

        public Drawable GetStateDrawable(int index)
        {
            return drawables[index];
        }
    }
}
