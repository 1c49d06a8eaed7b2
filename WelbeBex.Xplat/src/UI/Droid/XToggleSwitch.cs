/*
 * Android Switch exposing an on/off value with a ValueChanged event backed by a private handler
 * list. User flips arrive through the native CheckedChange listener and are reported as user
 * interaction. SetOn detaches that listener while it changes the state, then reports the change as
 * not from the user.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Graphics.Drawables;
using Android.Widget;

namespace WelbeBex.Xplat.UI.Droid
{
    public class XToggleSwitch : Switch, IToggleSwitch, IView
    {
        /// <summary>
        /// Duplicates are allowed: a handler added twice runs twice per change, and each remove
        /// takes out one copy.
        /// </summary>
        private readonly List<EventHandler<ToggleSwitchValueChangedEventArgs>> valueChangedHandlers = new List<EventHandler<ToggleSwitchValueChangedEventArgs>>();

        public XToggleSwitch(Context context) : base(context)
        {
            CheckedChange += OnCheckedChange;
        }

        private void Notify(bool on, bool isFromUserInteraction)
        {
            // Handlers run in subscription order, from a copy of the list, so a handler may
            // subscribe or unsubscribe during the loop; the change applies from the next value.
            foreach (EventHandler<ToggleSwitchValueChangedEventArgs> handler in valueChangedHandlers.ToArray())
            {
                handler.Invoke(this, new ToggleSwitchValueChangedEventArgs(on, isFromUserInteraction));
            }
        }

        /// <summary>
        /// Any change not made through SetOn, including setting Checked directly, arrives here and
        /// is reported as user interaction.
        /// </summary>
        private void OnCheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            Notify(e.IsChecked, true);
        }

        public bool IsHidden
        {
            get
            {
                return Visibility != Android.Views.ViewStates.Visible;
            }
            set
            {
                Visibility = value ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible;
            }
        }

        public float WidthFloat => Width;
        public float HeightFloat => Height;

        public Colour BackgroundColour
        {
            get
            {
                // A colour is read back only when the background is a ColorDrawable; any other
                // drawable, or none, reads as Transparent.
                return ((Background as ColorDrawable) ?? Colour.Transparent);
            }
            set
            {
                Background = value;
            }
        }

        public virtual void ConfigureDefaults()
        {
        }

        public bool On
        {
            get
            {
                return Checked;
            }
            set
            {
                SetOn(value, false);
            }
        }

        public void SetOn(bool on, bool animated)
        {
            // Detaching first stops the native change from sending a second, user-flagged
            // notification. Handlers are notified even when on equals the current value.
            CheckedChange -= OnCheckedChange;
            Checked = on;
            Notify(on, false);
            CheckedChange += OnCheckedChange;
        }

        public event EventHandler<ToggleSwitchValueChangedEventArgs> ValueChanged
        {
            // The native listener stays attached for the switch's lifetime, so handlers added
            // again later still hear the user's flips.
            add
            {
                valueChangedHandlers.Add(value);
            }
            remove
            {
                valueChangedHandlers.Remove(value);
            }
        }

        int IView.Width => Width;
        int IView.Height => Height;
    }
}
