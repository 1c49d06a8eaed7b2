// Stand-in for the Java runtime's java.lang.Runnable interface, so the project builds and runs off Android.
namespace Java.Lang
{
    public interface IRunnable
    {
        void Run();
    }
}
