using System;

namespace WelbeBex.Xplat.UI
{
    public class ToggleSwitchValueChangedEventArgs : EventArgs
    {
        public ToggleSwitchValueChangedEventArgs(bool on, bool isFromUserInteraction)
        {
            On = on;
            IsFromUserInteraction = isFromUserInteraction;
        }

        public bool On { get; }

        /// <summary>
        /// False when the value was set from code.
        /// </summary>
        public bool IsFromUserInteraction { get; }
    }
}
