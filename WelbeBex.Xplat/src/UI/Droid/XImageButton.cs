using System;
using Android.Content;

namespace WelbeBex.Xplat.UI.Droid
{
    /// <summary>
    /// An image view that acts as a button: a click raises Actioned.
    /// </summary>
    public class XImageButton : XImageView, IImageButton
    {
        public XImageButton(Context context) : base(context)
        {
        }

        public event EventHandler Actioned
        {
            add => Click += value;
            remove => Click -= value;
        }
    }
}
