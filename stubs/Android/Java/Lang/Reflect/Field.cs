// Stand-in for the Java runtime's java.lang.reflect.Field; never handed out, since Class finds no fields.
namespace Java.Lang.Reflect
{
    public sealed class Field : Object
    {
        private Field()
        {
        }

        public bool Accessible { get; set; }

        public void SetBoolean(Object obj, bool z)
        {
        }
    }
}
