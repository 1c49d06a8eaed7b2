// Replacement for Glide's Bumptech.Glide.Request.Transition.DrawableCrossFadeTransition: fades from the view's old drawable to the new one.
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;

namespace Bumptech.Glide.Request.Transition
{
    public class DrawableCrossFadeTransition : Java.Lang.Object, ITransition
    {
        private readonly int durationMillis;
        private readonly bool crossFadeEnabled;

        public DrawableCrossFadeTransition(int durationMillis, bool crossFadeEnabled)
        {
            this.durationMillis = durationMillis;
            this.crossFadeEnabled = crossFadeEnabled;
        }

        public bool Transition(Drawable current, ImageView view)
        {
            var transitionDrawable = new TransitionDrawable(new Drawable[] { view.Drawable ?? new ColorDrawable(Color.Transparent), current });
            transitionDrawable.CrossFadeEnabled = crossFadeEnabled;
            view.SetImageDrawable(transitionDrawable);
            transitionDrawable.StartTransition(durationMillis);
            return true;
        }
    }
}
