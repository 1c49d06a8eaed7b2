// Stand-in for the Java runtime's java.lang.Class: stand-in types declare no private members, so lookups throw.
using Java.Lang.Reflect;

namespace Java.Lang
{
    public sealed class Class : Object
    {
        internal Class()
        {
        }

        public Field GetDeclaredField(string name)
        {
            throw new NoSuchFieldException(name);
        }

        public Method GetDeclaredMethod(string name, params Class[] parameterTypes)
        {
            throw new NoSuchMethodException(name);
        }
    }
}
