// Replacement for the support library's Android.Support.V7.Widget.RecyclerView: lays out every item of its adapter as a child, in position order.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public class RecyclerView : ViewGroup
    {
        public abstract class Adapter : Java.Lang.Object
        {
            internal RecyclerView RecyclerView;

            public abstract int ItemCount { get; }

            public virtual int GetItemViewType(int position)
            {
                return 0;
            }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public void NotifyDataSetChanged()
            {
                RecyclerView?.LayOutItems();
            }
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView;
            }

            public View ItemView { get; }

            public int AdapterPosition { get; internal set; } = -1;
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView RecyclerView;

            public virtual View FindViewByPosition(int position)
            {
                // Child index equals adapter position because LayOutItems adds every item as a
                // child in order; the support library returns null for positions not laid out.
                return RecyclerView?.GetChildAt(position);
            }
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void OnDraw(Canvas c, RecyclerView parent, State state)
            {
            }

            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state)
            {
            }
        }

        public class State : Java.Lang.Object
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public LayoutParams(ViewGroup.LayoutParams source) : base(source)
            {
            }
        }

        private readonly List<ItemDecoration> itemDecorations = new List<ItemDecoration>();
        private Adapter adapter;
        private LayoutManager layoutManager;

        public RecyclerView(Context context) : base(context)
        {
        }

        public bool HasFixedSize { get; set; }

        public virtual void SetAdapter(Adapter adapter)
        {
            this.adapter = adapter;
            // A null adapter throws here, unlike the support library, where SetAdapter(null)
            // clears the list.
            adapter.RecyclerView = this;
            LayOutItems();
        }

        public Adapter GetAdapter()
        {
            return adapter;
        }

        public void SetLayoutManager(LayoutManager layout)
        {
            layoutManager = layout;
            layout.RecyclerView = this;
        }

        public LayoutManager GetLayoutManager()
        {
            return layoutManager;
        }

        public void AddItemDecoration(ItemDecoration decor)
        {
            // Decorations are only kept; nothing here calls their GetItemOffsets or OnDraw, which
            // the support library does on layout and draw.
            itemDecorations.Add(decor);
            LayOutItems();
        }

        public void RemoveItemDecoration(ItemDecoration decor)
        {
            itemDecorations.Remove(decor);
        }

        internal void LayOutItems()
        {
            RemoveAllViews();
            if (adapter == null)
                return;
            for (var position = 0; position < adapter.ItemCount; position++)
            {
                var holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(position));
                holder.AdapterPosition = position;
                adapter.OnBindViewHolder(holder, position);
                AddView(holder.ItemView);
            }
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams()
        {
            return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        }

        protected override ViewGroup.LayoutParams GenerateLayoutParams(ViewGroup.LayoutParams p)
        {
            return p as LayoutParams ?? new LayoutParams(p);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
        }
    }
}
