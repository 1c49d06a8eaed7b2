// Stand-in for Android's Android.Views.View: holds what is set on it; click and touch dispatch, no layout or drawing.
using System;
using System.Threading;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode)
            {
                return size & ~(int)MeasureSpecMode.Mask | (int)mode & (int)MeasureSpecMode.Mask;
            }

            public static int GetSize(int measureSpec)
            {
                return measureSpec & ~(int)MeasureSpecMode.Mask;
            }
        }

        private static int lastId;
        private IOnClickListener clickListener;
        private EventHandler click;

        public View(Context context)
        {
            Context = context;
        }

        public event EventHandler Click
        {
            add
            {
                click += value;
                Clickable = true;
            }
            remove => click -= value;
        }

        public Context Context { get; }

        public virtual int Id { get; set; }

        public IViewParent Parent { get; internal set; }

        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }

        public virtual ViewStates Visibility { get; set; }

        public virtual bool Clickable { get; set; }

        public virtual bool Enabled { get; set; } = true;

        public bool VerticalScrollBarEnabled { get; set; }

        public bool HorizontalScrollBarEnabled { get; set; }

        public float Elevation { get; set; }

        public float Alpha { get; set; } = 1;

        public float TranslationX { get; set; }

        public float TranslationY { get; set; }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }

        public int Width => Right - Left;

        public int Height => Bottom - Top;

        /// <summary>
        /// Always 0 here, where Android reports the width from the last measure pass.
        /// </summary>
        public int MeasuredWidth => 0;

        public virtual Drawable Background { get; set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public static int GenerateViewId()
        {
            return Interlocked.Increment(ref lastId);
        }

        public virtual void SetBackgroundColor(Color color)
        {
            Background = new ColorDrawable(color);
        }

        public void SetBackgroundDrawable(Drawable background)
        {
            Background = background;
        }

        public float GetX()
        {
            return Left + TranslationX;
        }

        /// <summary>
        /// Only calls OnMeasure, which is empty here; Android also records the measured size.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            OnMeasure(widthMeasureSpec, heightMeasureSpec);
        }

        /// <summary>
        /// Does nothing here; Android schedules a new layout pass.
        /// </summary>
        public virtual void RequestLayout()
        {
        }

        public ViewPropertyAnimator Animate()
        {
            return new ViewPropertyAnimator(this);
        }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public virtual void SetOnClickListener(IOnClickListener l)
        {
            clickListener = l;
            Clickable = true;
        }

        public virtual bool PerformClick()
        {
            clickListener?.OnClick(this);
            click?.Invoke(this, EventArgs.Empty);
            return clickListener != null || click != null;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            return OnTouchEvent(e);
        }

        /// <summary>
        /// Any Up on a clickable, enabled view clicks here; Android also needs a Down first and the
        /// touch inside the view.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (Clickable && Enabled && e.Action == MotionEventActions.Up)
                PerformClick();
            return Clickable;
        }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
        }
    }
}
