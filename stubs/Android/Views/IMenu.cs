// Stand-in for Android's Android.Views menu interfaces (IMenu, IMenuItem, its click listener), so the project builds and runs off Android.
using Android.Graphics.Drawables;
using Java.Lang;

namespace Android.Views
{
    public interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, ICharSequence title);

        IMenuItem GetItem(int index);

        IMenuItem FindItem(int id);

        void Clear();

        int Size();
    }

    public interface IMenuItem
    {
        int ItemId { get; }

        ICharSequence TitleFormatted { get; }

        IMenuItem SetTitle(ICharSequence title);

        IMenuItem SetIcon(Drawable icon);

        IMenuItem SetOnMenuItemClickListener(IMenuItemOnMenuItemClickListener menuItemClickListener);
    }

    public interface IMenuItemOnMenuItemClickListener
    {
        bool OnMenuItemClick(IMenuItem item);
    }

    public static class IMenuExtensions
    {
        public static IMenuItem Add(this IMenu self, int groupId, int itemId, int order, string title)
        {
            return self.Add(groupId, itemId, order, new String(title));
        }
    }

    public static class IMenuItemExtensions
    {
        public static IMenuItem SetTitle(this IMenuItem self, string title)
        {
            return self.SetTitle(new String(title));
        }
    }
}
