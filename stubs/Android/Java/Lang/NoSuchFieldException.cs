// Stand-in for the Java runtime's reflection lookup failures, so the project builds and runs off Android.
namespace Java.Lang
{
    public class NoSuchFieldException : System.Exception
    {
        public NoSuchFieldException(string message) : base(message)
        {
        }
    }

    public class NoSuchMethodException : System.Exception
    {
        public NoSuchMethodException(string message) : base(message)
        {
        }
    }
}
