// Stand-in for Android's Android.Views.IViewParent, so the project builds and runs off Android.
namespace Android.Views
{
    public interface IViewParent
    {
    }
}
