/*
 * Holds a navigation bar's title, left and right button items, and custom title view. Setting any
 * of the four raises the internal StateChanged event, carrying this item, so listeners in the
 * assembly can redraw.
 */
using System;

namespace WelbeBex.Xplat.UI
{
    public class XNavigationItem : INavigationItem
    {
        string title;
        IBarButtonItem leftBarButtonItem;
        IBarButtonItem rightBarButtonItem;
        IView titleView;

        /// <summary>
        /// No equality check is made, so assigning the current value again still notifies. Changing
        /// several properties raises one event per property set.
        /// </summary>
        public virtual string Title {
            get {
                return this.title;
            }
            set {
                this.title = value;
                OnStateChanged();
            }
        }

        public virtual IBarButtonItem LeftBarButtonItem {
            get {
                return this.leftBarButtonItem;
            }
            set {
                this.leftBarButtonItem = value;
                OnStateChanged();
            }
        }

        public virtual IBarButtonItem RightBarButtonItem {
            get {
                return this.rightBarButtonItem;
            }
            set {
                this.rightBarButtonItem = value;
                OnStateChanged();
            }
        }

        public virtual IView TitleView {
            get {
                return this.titleView;
            }
            set {
                this.titleView = value;
                OnStateChanged();
            }
        }
        
        internal void OnStateChanged ()
        {
            StateChanged?.Invoke (this, new StateChangedEventArgs (this));
        }
        internal event EventHandler<StateChangedEventArgs> StateChanged;
        
        public XNavigationItem()
        {
        }

        /// <summary>
        /// Gives handlers the changed item directly, since the event's sender is typed as object.
        /// </summary>
        internal class StateChangedEventArgs : EventArgs
        {
            public StateChangedEventArgs(XNavigationItem navigationItem)
            {
                NavigationItem = navigationItem;
            }

            public XNavigationItem NavigationItem { get; private set; }
        }
    }
}
