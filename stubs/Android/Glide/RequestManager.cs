// Replacement for Glide's Bumptech.Glide.RequestManager: starts a request for a URL.
using Bumptech.Glide.Load.Model;

namespace Bumptech.Glide
{
    public class RequestManager : Java.Lang.Object
    {
        public RequestBuilder Load(GlideUrl model)
        {
            return new RequestBuilder(model);
        }
    }
}
