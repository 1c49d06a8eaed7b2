// Replacement for Glide's Bumptech.Glide.Load.Model.GlideUrl: a URL and the headers to fetch it with.
namespace Bumptech.Glide.Load.Model
{
    public class GlideUrl : Java.Lang.Object
    {
        private readonly string url;

        public GlideUrl(string url, LazyHeaders headers)
        {
            this.url = url;
            Headers = headers;
        }

        internal LazyHeaders Headers { get; }

        public string ToStringUrl()
        {
            return url;
        }
    }
}
