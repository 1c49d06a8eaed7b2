using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.Res;

namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// A system bar button item for Android
    /// </summary>
    public class XBarButtonItem : XBarItem, IBarButtonItem
    {
        /// <summary>
        /// Handlers are kept in a list so the native button can invoke them; adding one twice makes
        /// it run twice.
        /// </summary>
        internal readonly List<EventHandler> actionedHandlers = new List<EventHandler>();

        /// <summary>
        /// Occurs when the button item is tapped.
        /// </summary>
        public event EventHandler Actioned {
            add => AddActionedHandler(value);
            // Removes only the first matching entry, like a normal event.
            remove => RemoveActionedHandler(value);
        }

        /// <summary>
        /// Plain property: setting it raises no StateChanged.
        /// </summary>
        public IView CustomView { get; set; }

        void AddActionedHandler(EventHandler handler)
        {
            actionedHandlers.Add(handler);
        }

        void RemoveActionedHandler(EventHandler handler)
        {
            actionedHandlers.Remove(handler);
        }
    }
}
