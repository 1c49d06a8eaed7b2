// Stand-in for Android's Android.Widget.ProgressBar, so the project builds and runs off Android.
using Android.Content;
using Android.Content.Res;
using Android.Views;

namespace Android.Widget
{
    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        public virtual bool Indeterminate { get; set; }

        public virtual ColorStateList IndeterminateTintList { get; set; }
    }
}
