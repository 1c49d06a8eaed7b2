// Stand-in for Android's Android.Net.Uri, named in a type check, so the project builds and runs off Android.
namespace Android.Net
{
    public abstract class Uri : Java.Lang.Object
    {
    }
}
