// Stand-in for the Java runtime's java.lang.reflect.Method; never handed out, since Class finds no methods.
namespace Java.Lang.Reflect
{
    public sealed class Method : Object
    {
        private Method()
        {
        }

        public bool Accessible { get; set; }

        public Object Invoke(Object obj, params object[] args)
        {
            return null;
        }
    }
}
