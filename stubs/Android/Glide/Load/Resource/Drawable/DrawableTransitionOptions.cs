// Replacement for Glide's Bumptech.Glide.Load.Resource.Drawable.DrawableTransitionOptions: the transition factory a load uses.
using Bumptech.Glide.Request.Transition;

namespace Bumptech.Glide.Load.Resource.Drawable
{
    public class DrawableTransitionOptions : Java.Lang.Object
    {
        private DrawableTransitionOptions(ITransitionFactory transitionFactory)
        {
            TransitionFactory = transitionFactory;
        }

        internal ITransitionFactory TransitionFactory { get; }

        public static DrawableTransitionOptions With(ITransitionFactory transitionFactory)
        {
            return new DrawableTransitionOptions(transitionFactory);
        }
    }
}
