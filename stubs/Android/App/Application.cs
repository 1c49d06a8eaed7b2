// Stand-in for Android's android.app.Application, holding the one app context, so the project builds and runs off Android.
using Android.Content;

namespace Android.App
{
    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }
}
