// Stand-in for Android's Android.Widget.Switch, so the project builds and runs off Android.
using Android.Content;

namespace Android.Widget
{
    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }
    }
}
