// Replacement for Glide's Bumptech.Glide.Request.Transition.ITransition: puts a loaded drawable on a view.
using Android.Graphics.Drawables;
using Android.Widget;

namespace Bumptech.Glide.Request.Transition
{
    public interface ITransition
    {
        bool Transition(Drawable current, ImageView view);
    }
}
