// Stand-in for Android's Android.Views.ViewPropertyAnimator: sets end values at once, runs the end action on the main looper.
using Android.Animation;
using Android.OS;

namespace Android.Views
{
    public class ViewPropertyAnimator : Java.Lang.Object
    {
        private readonly View view;

        internal ViewPropertyAnimator(View view)
        {
            this.view = view;
        }

        public ViewPropertyAnimator Alpha(float value)
        {
            view.Alpha = value;
            return this;
        }

        public ViewPropertyAnimator TranslationY(float value)
        {
            view.TranslationY = value;
            return this;
        }

        /// <summary>
        /// The duration and, below, the interpolator are ignored since nothing animates; Android
        /// uses both.
        /// </summary>
        public ViewPropertyAnimator SetDuration(long duration)
        {
            return this;
        }

        public ViewPropertyAnimator SetInterpolator(ITimeInterpolator interpolator)
        {
            return this;
        }

        public ViewPropertyAnimator WithEndAction(Java.Lang.IRunnable runnable)
        {
            new Handler(Looper.MainLooper).Post(runnable.Run);
            return this;
        }
    }
}
