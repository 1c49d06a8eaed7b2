/*
 * Opens an alert over the given activity and reports how it was closed. Open first closes any open
 * alert. It then builds a mask that fills the content frame, holding a box with a mode-coloured
 * header and icon, the top custom view, title, message, bottom custom view and one row per button.
 * The alert and mask fields are the shared state. A button, a tap outside, a timer or a newer Open
 * all end in the private Close, which reports the button index, or -1 for anything but a button.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;

namespace WelbeBex.Xplat.UI.Droid
{
    /// <summary>
    /// The one shared view behind Alert: a full-size mask over the activity's content frame,
    /// holding a box with the alert's header, views and buttons. One alert is open at a time.
    /// </summary>
    internal class XAlertView : IAlertView
    {
        internal static XAlertView Instance { get; } = new XAlertView();

        /// <summary>
        /// Set only while an alert is shown; IsOpen and Close both test it.
        /// </summary>
        private Alert alert;
        /// <summary>
        /// Kept after a close, but Close touches it only while alert is set.
        /// </summary>
        private FrameLayout mask;

        bool IAlertView.IsOpen => alert != null;

        internal void Open(Alert alert, Activity activity, Alert.Configuration configuration)
        {
            // Gives the previous alert its closed callbacks with -1 before it is replaced, and
            // does nothing if none is open.
            Close(-1);
            // Assigned after that Close, which would otherwise close this new alert at once.
            this.alert = alert;

            mask = new FrameLayout(activity) { Background = configuration.MaskColour };
            // Only taps outside the box reach the mask, because the box is clickable too.
            mask.Click += (sender, e) =>
            {
                // Tests the alert passed to this Open, so a non-cancellable alert ignores taps
                // outside its box.
                if (alert.Cancellable)
                {
                    Close(-1);
                }
            };

            var box = new Box(activity, configuration.MaximumWidth) { Orientation = Orientation.Vertical, Clickable = true };
            var background = new GradientDrawable();
            // The Colour goes through its Color operator, then to the int that SetColor takes.
            background.SetColor((int)(Color)configuration.BackgroundColour);
            background.SetCornerRadius(DroidExtensions.dp(configuration.CornerRadius));
            box.Background = background;
            // Full width up to the box's cap, as tall as its content, centred in the mask.
            mask.AddView(box, new FrameLayout.LayoutParams(Sizing.Match, Sizing.Wrap, GravityFlags.Center));

            var header = new FrameLayout(activity);
            View icon;
            // Any mode other than Progress, Success or Failure, Info included, gets the info
            // colour and icon.
            switch (alert.Mode)
            {
                case AlertMode.Progress:
                    header.Background = configuration.ProgressModeColour;
                    icon = new XSpinner(activity) { Colour = configuration.ProgressModeIconColour };
                    break;
                case AlertMode.Success:
                    header.Background = configuration.SuccessModeColour;
                    icon = CreateModeIcon(activity, "✓", configuration.SuccessModeIconColour);
                    break;
                case AlertMode.Failure:
                    header.Background = configuration.FailureModeColour;
                    icon = CreateModeIcon(activity, "✕", configuration.FailureModeIconColour);
                    break;
                default:
                    header.Background = configuration.InfoModeColour;
                    icon = CreateModeIcon(activity, "i", configuration.InfoModeIconColour);
                    break;
            }
            header.AddView(icon, new FrameLayout.LayoutParams(Sizing.Wrap, Sizing.Wrap, GravityFlags.Center));
            // The header height is fixed, whatever the icon's size.
            box.AddView(header, new LinearLayout.LayoutParams(Sizing.Match, DroidExtensions.dp(64)));

            if (alert.TopCustomView != null)
            {
                // Custom views go in with the layout's default parameters: the top one above the
                // title, the bottom one below the message.
                box.AddView(alert.TopCustomView.AsNative());
            }
            AddText(box, alert.Title, configuration.TitleFont, configuration.TitleTextColour);
            AddText(box, alert.Message, configuration.MessageFont, configuration.MessageTextColour);
            if (alert.BottomCustomView != null)
            {
                box.AddView(alert.BottomCustomView.AsNative());
            }

            // A button's index is its position here: the primary button 0, then the secondary
            // buttons in order.
            var buttons = new[] { alert.PrimaryButton }.Concat(alert.SecondaryButtons).ToArray();
            // A null primary button still holds index 0 and is skipped: with no primary and
            // secondary buttons A and B, A reports 1 and B reports 2.
            for (int i = 0; i < buttons.Length; i++)
            {
                var button = buttons[i];
                // A copy per pass, since a lambda capturing i would see its final value.
                var index = i;
                if (button?.CustomView != null)
                {
                    // Alert.Button already runs the Handler when its custom view is actioned.
                    button.CustomView.Actioned += (sender, e) => Close(index);
                    box.AddView(button.CustomView.AsNative());
                }
                else if (button != null)
                {
                    // ToUpper uses the current culture, and a null label stays null.
                    var textButton = new XTextButton(activity)
                    {
                        Text = configuration.UppercaseButtonText ? button.Label?.ToUpper() : button.Label,
                        CornerRadius = configuration.ButtonCornerRadius,
                        Font = configuration.ButtonFont,
                    };
                    // Positive and Negative have their own colour pairs; every other type uses the
                    // neutral pair.
                    switch (button.Type)
                    {
                        case Alert.ButtonType.Positive:
                            textButton.BackgroundColour = configuration.PositiveButtonBackgroundColour;
                            textButton.TextColour = configuration.PositiveButtonTextColour;
                            break;
                        case Alert.ButtonType.Negative:
                            textButton.BackgroundColour = configuration.NegativeButtonBackgroundColour;
                            textButton.TextColour = configuration.NegativeButtonTextColour;
                            break;
                        default:
                            textButton.BackgroundColour = configuration.NeutralButtonBackgroundColour;
                            textButton.TextColour = configuration.NeutralButtonTextColour;
                            break;
                    }
                    // Close runs the handler after clearing the alert, so a handler that opens
                    // another alert keeps it open.
                    textButton.Actioned += (sender, e) => Close(index, button.Handler);
                    box.AddView(textButton, new LinearLayout.LayoutParams(Sizing.Match, DroidExtensions.dp(configuration.ButtonHeight)));
                }
            }

            ((ViewGroup)activity.FindViewById(Android.Resource.Id.Content)).AddView(mask, Sizing.Match, Sizing.Match);
        }

        /// <summary>
        /// Closes whatever alert is open when the delay is over, reporting -1.
        /// </summary>
        internal void Close(TimeSpan afterDelay)
        {
            // Returns at once; Async.DoAfter runs the close once the delay has passed.
            Async.DoAfter(afterDelay, () => Close(-1));
        }

        /// <summary>
        /// Does nothing when no alert is open, so a late close of an alert already closed is
        /// ignored.
        /// </summary>
        private void Close(int button, Action handler = null)
        {
            // Clearing the field before any callback runs means a Close reached again from a
            // handler or callback finds nothing open and returns.
            var closedAlert = alert;
            if (closedAlert != null)
            {
                alert = null;
                (mask.Parent as ViewGroup)?.RemoveView(mask);
                // The button's handler runs first, then Closed, then ClosedAsync, all with the
                // mask already removed.
                handler?.Invoke();
                closedAlert.Closed?.Invoke(button);
                closedAlert.ClosedAsync?.Invoke(button);
            }
        }

        private static XLabel CreateModeIcon(Context context, string text, Colour colour)
        {
            return new XLabel(context) { Text = text, TextColour = colour, Font = SystemFont.Bold(32) };
        }

        /// <summary>
        /// A null font keeps the label's own, and empty text adds no label.
        /// </summary>
        private static void AddText(LinearLayout box, string text, Font font, Colour colour)
        {
            // IsNullOrWhiteSpace also skips text of only spaces, such as "  ".
            if (!string.IsNullOrWhiteSpace(text))
            {
                box.AddView(new XLabel(box.Context)
                {
                    Text = text,
                    Font = font,
                    TextColour = colour,
                    MaximumLines = 0,
                    HorizontalGravity = HorizontalGravity.Centre,
                    Padding = new EdgeInsets(16, 16, 16, 16),
                });
            }
        }

        /// <summary>
        /// A vertical box that measures no wider than its maximum width in dp, when one is set.
        /// </summary>
        private class Box : LinearLayout
        {
            /// <summary>
            /// Holds the value from DroidExtensions.dp; 0 or less turns the cap off.
            /// </summary>
            private readonly int maximumWidth;

            public Box(Context context, float maximumWidth)
                : base(context)
            {
                this.maximumWidth = DroidExtensions.dp(maximumWidth);
            }

            protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
            {
                // For example, with maximumWidth 600 and an offered size of 1080, the box is
                // measured at exactly 600; offered 500, the parent's spec passes on unchanged.
                if (maximumWidth > 0 && MeasureSpec.GetSize(widthMeasureSpec) > maximumWidth)
                {
                    widthMeasureSpec = MeasureSpec.MakeMeasureSpec(maximumWidth, MeasureSpecMode.Exactly);
                }
                base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            }
        }
    }
}
