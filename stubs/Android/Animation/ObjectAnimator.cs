// Stand-in for Android's Android.Animation.ObjectAnimator: sets the property's end value on the target.
using System.Globalization;

namespace Android.Animation
{
    public sealed class ObjectAnimator : Animator
    {
        private readonly Java.Lang.Object target;
        private readonly string propertyName;
        private readonly float[] values;

        private ObjectAnimator(Java.Lang.Object target, string propertyName, float[] values)
        {
            this.target = target;
            this.propertyName = propertyName;
            this.values = values;
        }

        public static ObjectAnimator OfFloat(Java.Lang.Object target, string propertyName, params float[] values)
        {
            return new ObjectAnimator(target, propertyName, values);
        }

        internal override void End()
        {
            var property = char.ToUpper(propertyName[0], CultureInfo.InvariantCulture) + propertyName.Substring(1);
            // Sets the last value through the C# property of the capitalised name, where Android
            // calls the Java setter instead.
            target.GetType().GetProperty(property).SetValue(target, values[values.Length - 1]);
        }
    }
}
