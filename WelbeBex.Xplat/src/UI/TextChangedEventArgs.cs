using System;

namespace WelbeBex.Xplat.UI
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text)
        {
            Text = text;
        }

        /// <summary>
        /// The whole text after the change.
        /// </summary>
        public string Text { get; }
    }
}
