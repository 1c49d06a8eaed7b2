// Stand-in for Android's Android.Animation.AnimatorSet: Start ends every animator played, then raises AnimationEnd.
using System.Collections.Generic;

namespace Android.Animation
{
    public sealed class AnimatorSet : Animator
    {
        public sealed class Builder : Java.Lang.Object
        {
            private readonly AnimatorSet set;

            internal Builder(AnimatorSet set)
            {
                this.set = set;
            }

            public Builder With(Animator anim)
            {
                set.animators.Add(anim);
                return this;
            }
        }

        private readonly List<Animator> animators = new List<Animator>();

        /// <summary>
        /// Ignores the duration, where Android's SetDuration passes it on to every child animator.
        /// </summary>
        public AnimatorSet SetDuration(long duration)
        {
            return this;
        }

        public Builder Play(Animator anim)
        {
            animators.Add(anim);
            return new Builder(this);
        }

        internal override void End()
        {
            foreach (var animator in animators)
                animator.End();
        }
    }
}
