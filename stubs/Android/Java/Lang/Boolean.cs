// Stand-in for the Java runtime's java.lang.Boolean, for its Type, so the project builds and runs off Android.
namespace Java.Lang
{
    public sealed class Boolean : Object
    {
        public static Class Type { get; } = new Class();
    }
}
