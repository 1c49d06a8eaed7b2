// Replacement for Glide's Bumptech.Glide.Request.IRequest: a load that can be cleared.
namespace Bumptech.Glide.Request
{
    public interface IRequest
    {
        void Clear();
    }
}
