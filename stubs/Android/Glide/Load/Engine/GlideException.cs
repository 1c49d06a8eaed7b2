// Replacement for Glide's Bumptech.Glide.Load.Engine.GlideException: why a load failed.
using System;

namespace Bumptech.Glide.Load.Engine
{
    public class GlideException : Exception
    {
        public GlideException(string message) : base(message)
        {
        }
    }
}
