/*
 * Serves as the base for bar items that hold an image and a title. Each set of either property
 * raises the internal StateChanged event, carrying the item, even when the value is unchanged, so
 * listeners in the assembly can refresh the item.
 */
using System;
using Android.App;

namespace WelbeBex.Xplat.UI
{
    public abstract class XBarItem : IBarItem
    {
        private Image image;
        private string title;

        public virtual Image Image
        {
            get
            {
                return this.image;
            }
            set
            {
                this.image = value;
                OnStateChanged();
            }
        }

        public virtual string Title
        {
            get
            {
                return this.title;
            }
            set
            {
                this.title = value;
                OnStateChanged();
            }
        }

        /// <summary>
        /// Subclasses such as XTabBarItem call this from their own setters as well.
        /// </summary>
        internal void OnStateChanged()
        {
            StateChanged?.Invoke(this, new StateChangedEventArgs(this));
        }

        internal event EventHandler<StateChangedEventArgs> StateChanged;

        protected XBarItem()
        {
        }

        internal class StateChangedEventArgs : EventArgs
        {
            public StateChangedEventArgs(XBarItem barItem)
            {
                BarItem = barItem;
            }

            public XBarItem BarItem { get; private set; }
        }
    }
}
