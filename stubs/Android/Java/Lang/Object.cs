// Stand-in for the Java runtime's java.lang.Object binding, so the project builds and runs off Android.
using System;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Class Class => new Class();

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
