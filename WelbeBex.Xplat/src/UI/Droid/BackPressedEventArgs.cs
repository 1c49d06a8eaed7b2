/*
 * Event data for a back press, carrying one settable Handled flag.
 */
using System;

namespace WelbeBex.Xplat.UI.Droid
{
    public class BackPressedEventArgs : EventArgs
    {
        public bool Handled { get; set; }
    }
}
