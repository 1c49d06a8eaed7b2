// Replacement for Glide's Bumptech.Glide.Request.Transition.ITransitionFactory: makes the transition for a loaded image.
using Bumptech.Glide.Load;

namespace Bumptech.Glide.Request.Transition
{
    public interface ITransitionFactory
    {
        ITransition Build(DataSource dataSource, bool isFirstResource);
    }
}
