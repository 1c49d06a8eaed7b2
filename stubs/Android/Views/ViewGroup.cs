// Stand-in for Android's Android.Views.ViewGroup: a plain view tree with layout params held, no layout engine.
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public abstract class ViewGroup : View, IViewParent
    {
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public LayoutParams(LayoutParams source)
            {
                Width = source.Width;
                Height = source.Height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public MarginLayoutParams(LayoutParams source) : base(source)
            {
                if (source is MarginLayoutParams margins)
                    SetMargins(margins.LeftMargin, margins.TopMargin, margins.RightMargin, margins.BottomMargin);
            }

            public int LeftMargin { get; set; }

            public int TopMargin { get; set; }

            public int RightMargin { get; set; }

            public int BottomMargin { get; set; }

            public virtual void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }

        private readonly List<View> children = new List<View>();

        protected ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;

        public virtual View GetChildAt(int index)
        {
            return index >= 0 && index < children.Count ? children[index] : null;
        }

        public virtual void AddView(View child)
        {
            AddView(child, -1, child.LayoutParameters ?? GenerateDefaultLayoutParams());
        }

        public virtual void AddView(View child, int width, int height)
        {
            var layoutParams = GenerateDefaultLayoutParams();
            layoutParams.Width = width;
            layoutParams.Height = height;
            AddView(child, -1, layoutParams);
        }

        public virtual void AddView(View child, LayoutParams @params)
        {
            AddView(child, -1, @params);
        }

        /// <summary>
        /// Neither checks that the child has no parent nor lays it out; Android throws
        /// IllegalStateException for a child that already has one.
        /// </summary>
        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            child.LayoutParameters = GenerateLayoutParams(@params);
            child.Parent = this;
            if (index < 0)
                children.Add(child);
            else
                children.Insert(index, child);
        }

        public virtual void RemoveView(View view)
        {
            if (children.Remove(view))
                view.Parent = null;
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in children)
                child.Parent = null;
            children.Clear();
        }

        /// <summary>
        /// Both clip settings are ignored here, unlike Android, which stores them and clips drawing
        /// by them.
        /// </summary>
        public virtual void SetClipChildren(bool clipChildren)
        {
        }

        public virtual void SetClipToPadding(bool clipToPadding)
        {
        }

        /// <summary>
        /// Never passes the event to children and ignores the intercept result; Android sends it to
        /// the touched child unless it is intercepted.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            OnInterceptTouchEvent(e);
            return OnTouchEvent(e);
        }

        public virtual bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return false;
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams()
        {
            return new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        }

        protected virtual LayoutParams GenerateLayoutParams(LayoutParams p)
        {
            return p;
        }

        protected abstract void OnLayout(bool changed, int l, int t, int r, int b);
    }
}
