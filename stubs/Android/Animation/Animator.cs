// Stand-in for Android's Android.Animation.Animator: Start ends at once and raises AnimationEnd on the main looper.
using System;
using Android.OS;

namespace Android.Animation
{
    public abstract class Animator : Java.Lang.Object
    {
        public event EventHandler AnimationEnd;

        public virtual void Start()
        {
            End();
            new Handler(Looper.MainLooper).Post(() => AnimationEnd?.Invoke(this, EventArgs.Empty));
        }

        internal abstract void End();
    }
}
