/*
 * An on/off switch; SetOn adds a choice of animation to setting On, and ValueChanged reports each
 * new value.
 */
using System;

namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// An on/off switch.
    /// </summary>
    public interface IToggleSwitch : IView
    {
        bool On { get; set; }

        void SetOn(bool on, bool animated);

        event EventHandler<ToggleSwitchValueChangedEventArgs> ValueChanged;
    }
}
