// Stand-in for Android's Android.Text.InputTypes, so the project builds and runs off Android.
using System;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        TextVariationPassword = 128
    }
}
