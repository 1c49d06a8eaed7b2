// Stand-in for the Java runtime's java.lang.Runtime, so the project builds and runs off Android.
namespace Java.Lang
{
    public class Runtime : Object
    {
        private static readonly Runtime runtime = new Runtime();

        public static Runtime GetRuntime()
        {
            return runtime;
        }

        public int AvailableProcessors()
        {
            return System.Environment.ProcessorCount;
        }
    }
}
