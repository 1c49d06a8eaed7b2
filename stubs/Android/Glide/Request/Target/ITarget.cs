// Replacement for Glide's Bumptech.Glide.Request.Target.ITarget: where a load goes, and its request.
namespace Bumptech.Glide.Request.Target
{
    public interface ITarget
    {
        IRequest Request { get; }
    }
}
