// Stand-in for Android's Android.App.Activity: a content frame that SetContentView fills, so the project builds and runs off Android.
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Activity : Context
    {
        private readonly FrameLayout content;

        public Activity()
        {
            content = new FrameLayout(this) { Id = Android.Resource.Id.Content };
        }

        public virtual View FindViewById(int id)
        {
            return id == content.Id ? content : null;
        }

        public virtual void SetContentView(View view)
        {
            content.RemoveAllViews();
            content.AddView(view, new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
        }
    }
}
