// Stand-in for Android's Android.Graphics.Drawables.TransitionDrawable: layers held, no fading, so the project builds and runs off Android.
namespace Android.Graphics.Drawables
{
    public class TransitionDrawable : LayerDrawable
    {
        public TransitionDrawable(Drawable[] layers) : base(layers)
        {
        }

        public bool CrossFadeEnabled { get; set; }

        public void StartTransition(int durationMillis)
        {
        }
    }
}
