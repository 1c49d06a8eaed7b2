// Stand-in for Android's file creation modes, so the project builds and runs off Android.
namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0
    }
}
