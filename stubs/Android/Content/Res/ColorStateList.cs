// Stand-in for Android's Android.Content.Res.ColorStateList: picks the colour of the first matching state set.
namespace Android.Content.Res
{
    public class ColorStateList : Java.Lang.Object
    {
        private readonly int[][] states;
        private readonly int[] colors;

        public ColorStateList(int[][] states, int[] colors)
        {
            this.states = states;
            this.colors = colors;
        }

        public static ColorStateList ValueOf(Graphics.Color color)
        {
            return new ColorStateList(new[] { new int[0] }, new int[] { color });
        }

        /// <summary>
        /// Takes the first entry that an empty state set matches, where Android uses the last
        /// stateless entry, else the first colour.
        /// </summary>
        public int DefaultColor => GetColorForState(new int[0], colors[0]);

        public int GetColorForState(int[] stateSet, int defaultColor)
        {
            for (var i = 0; i < states.Length; i++)
            {
                if (System.Array.TrueForAll(states[i], state => state > 0 ? System.Array.IndexOf(stateSet, state) >= 0 : System.Array.IndexOf(stateSet, -state) < 0))
                    return colors[i];
            }
            return defaultColor;
        }
    }
}
