// Stand-in for Android's Android.Widget.SeekBar, so the project builds and runs off Android.
using Android.Content;

namespace Android.Widget
{
    public class SeekBar : ProgressBar
    {
        public SeekBar(Context context) : base(context)
        {
        }
    }
}
