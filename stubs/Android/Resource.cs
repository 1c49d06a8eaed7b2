// Stand-in for Android's Android.Resource ids and attributes the project names, so the project builds and runs off Android.
namespace Android
{
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Content = 16908290;
        }

        public sealed class Attribute
        {
            public const int StateChecked = 16842912;
            public const int StatePressed = 16842919;
        }
    }
}
