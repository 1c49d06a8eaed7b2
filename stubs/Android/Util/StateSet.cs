// Stand-in for Android's Android.Util.StateSet, so the project builds and runs off Android.
using System.Collections.Generic;

namespace Android.Util
{
    public static class StateSet
    {
        public static IList<int> WildCard { get; } = new int[0];
    }
}
