// Stand-in for Android's Android.Text.Method transformation methods, so the project builds and runs off Android.
namespace Android.Text.Method
{
    public interface ITransformationMethod
    {
    }

    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
    }
}
