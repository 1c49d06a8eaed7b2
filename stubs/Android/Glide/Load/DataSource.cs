// Replacement for Glide's Bumptech.Glide.Load.DataSource: where a loaded image came from.
namespace Bumptech.Glide.Load
{
    public enum DataSource
    {
        Local,
        Remote,
        DataDiskCache,
        ResourceDiskCache,
        MemoryCache
    }
}
