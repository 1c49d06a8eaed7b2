// Replacement for the support library's Android.Support.V7.Widget.LinearLayoutManager: finds the item view at a position.
using Android.Content;

namespace Android.Support.V7.Widget
{
    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context)
        {
        }
    }
}
