// Stand-in for Android's Android.Text.InputTypes, so the project builds and runs off Android.
using System;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        ClassText = 1,
        TextVariationPassword = 128
    }
}
