/*
 * Describes a modal alert through chainable With... setters and hands it to one shared XAlertView
 * for display. Open checks that a title or message is present and passes the alert along with the
 * global Configuration; OpenAsync wraps Open in a task completed through the internal ClosedAsync
 * callback. Configure may set that Configuration only before the first Open, which otherwise
 * installs the defaults. Static Close and HasOpenAlert use the same shared view.
 */
using System.Threading.Tasks;
using Android.App;
using System;
using System.Collections.Generic;
using WelbeBex.Xplat.UI.Droid;

namespace WelbeBex.Xplat.UI
{
    public class Alert
    {
	    public AlertMode Mode { get; set; }

	    public string Title { get; set; }
	    public string Message { get; set; }
	    public IView TopCustomView { get; set; }
	    public IView BottomCustomView { get; set; }

        private Button primaryButton;
	    /// <summary>
	    /// Assigning a button whose Type was never set, for example through the string conversion,
	    /// makes it Positive; an explicit Type is kept.
	    /// </summary>
	    public Button PrimaryButton
        {
            get { return primaryButton; }
            set
            {
                primaryButton = value;
                if (primaryButton != null && !primaryButton.typeSet)
                {
                    primaryButton.Type = ButtonType.Positive;
                }
            }
        }
        private List<Button> secondaryButtons = new List<Button>();
        public Button[] SecondaryButtons
        {
            // Returns a copy, so changing the array does not change the alert; null given to the
            // setter yields an empty list.
            get { return secondaryButtons?.ToArray() ?? new Button[0]; }
            set { this.secondaryButtons = new List<Button>(value ?? new Button[0]); }
        }

        public enum ButtonType
        {
            Neutral, // Gray
            Positive, // Green
            Negative, // Red
        }

        public class Button
        {
            public Button()
            {
            }

            /// <summary>
            /// customView is subscribed to at once, so it must not be null.
            /// </summary>
            public Button(IButtonView customView)
            {
                this.customView = customView;
                // Actions from the custom view run Handler as it is at that moment, so Handler can
                // be set after construction.
                this.customView.Actioned += (sender, e) =>
                {
                    this.Handler?.Invoke();
                };
            }

            private ButtonType type;
            /// <summary>
            /// Records that Type was assigned, even to Neutral, its default value; the
            /// PrimaryButton setter reads it.
            /// </summary>
            internal bool typeSet;
            public ButtonType Type
            {
                get { return type; }
                set
                {
                    type = value;
                    this.typeSet = true;
                }
            }

            public string Label { get; set; }
            private IButtonView customView;
            public IButtonView CustomView => customView;
            public Action Handler { get; set; }

            /// <summary>
            /// Lets a string stand for a button, e.g. PrimaryButton = "OK" gives a button labelled
            /// OK with no handler; null stays null.
            /// </summary>
            public static implicit operator Button(string label)
            {
                if (label == null)
                    return null;

                return new Button()
                {
                    Label = label
                };
            }
        }

        public bool Cancellable { get; set; }

		internal static WelbeBex.Xplat.UI.Droid.XAlertView Instance => lazy.Value;
        /// <summary>
        /// Created on first use of Instance and shared by every Alert.
        /// </summary>
        private static readonly Lazy<WelbeBex.Xplat.UI.Droid.XAlertView> lazy = new Lazy<WelbeBex.Xplat.UI.Droid.XAlertView>(() => WelbeBex.Xplat.UI.Droid.XAlertView.Instance);

        /// <summary>
        /// IsValueCreated is checked first so asking never creates the view.
        /// </summary>
        public static bool HasOpenAlert => lazy.IsValueCreated && lazy.Value != null && ((IAlertView)lazy.Value).IsOpen;

        public delegate void CloseHandler(int button);
		public CloseHandler Closed { get; set; }
        /// <summary>
        /// Set only while OpenAsync is waiting; Closed is the public callback.
        /// </summary>
        internal CloseHandler ClosedAsync { get; set; }

        /// <summary>
        /// Static, so the first Open on any alert fixes the configuration for all alerts.
        /// </summary>
        private static bool shown;
        private static Configuration globalConfiguration;

	    public Alert InMode(AlertMode mode)
	    {
		    this.Mode = mode;
		    return this;
	    }
	    public Alert WithTitle(string title)
	    {
		    this.Title = title;
		    return this;
	    }
	    public Alert WithMessage(string message)
	    {
		    this.Message = message;
		    return this;
	    }
	    public Alert WithTopCustomView(IView topCustomView)
	    {
			this.TopCustomView = topCustomView;
			return this;
		}
	    public Alert WithBottomCustomView(IView bottomCustomView)
	    {
		    this.BottomCustomView = bottomCustomView;
		    return this;
	    }
        public Alert WithPrimaryButton(string label)
        {
            // Overloads without a type default to Positive, matching the PrimaryButton setter.
            return WithPrimaryButton(label, ButtonType.Positive, null);
        }
        public Alert WithPrimaryButton(string label, Action handler)
        {
            return WithPrimaryButton(label, ButtonType.Positive, handler);
        }
        public Alert WithPrimaryButton(string label, ButtonType type)
        {
            return WithPrimaryButton(label, type, null);
        }
        /// <summary>
        /// Replaces any earlier primary button; the Type given here counts as explicitly set.
        /// </summary>
        public Alert WithPrimaryButton(string label, ButtonType type, Action handler)
        {
            PrimaryButton = new Button()
            {
                Label = label,
                Type = type,
                Handler = handler
            };
            return this;
        }
        public Alert WithSecondaryButton(string label)
        {
            return WithSecondaryButton(label, ButtonType.Neutral, null);
        }
        public Alert WithSecondaryButton(string label, Action handler)
        {
            // A secondary button given only a handler keeps ButtonType.Neutral, as without one.
            return WithSecondaryButton(label, ButtonType.Neutral, handler);
        }
        public Alert WithSecondaryButton(string label, ButtonType type)
        {
            return WithSecondaryButton(label, type, null);
        }
        /// <summary>
        /// Appends, so each call adds another secondary button in call order.
        /// </summary>
        public Alert WithSecondaryButton(string label, ButtonType type, Action handler)
        {
            this.secondaryButtons.Add(new Button()
            {
                Label = label,
                Type = type,
                Handler = handler
            });
            return this;
        }
	    public Alert AsCancellable(bool cancellable)
	    {
		    this.Cancellable = cancellable;
		    return this;
	    }
		public Alert WithCloseHandler(CloseHandler handler)
	    {
			this.Closed = handler;
			return this;
		}

        public void Open(Activity fromPresenter)
        {
            // The first Open installs a default Configuration if Configure was never called; from
            // then on Configure is ignored.
            if (!shown)
            {
                shown = true;

	            if (globalConfiguration == null)
		            globalConfiguration = new Configuration();
            }

            // Whitespace-only text counts as empty, e.g. Title " " with Message null throws.
            if (string.IsNullOrWhiteSpace(Title) && string.IsNullOrWhiteSpace(Message))
            {
                throw new InvalidOperationException("At least one of the Title or Message properties must contain non-empty text.");
            }

            // Instance creates the shared view here if nothing used it before.
            Instance.Open(this, fromPresenter, globalConfiguration);
        }

        public async Task<int> OpenAsync(Activity fromPresenter)
        {
            var promise = new TaskCompletionSource<int>();
            // Completes with the first int passed to ClosedAsync; TrySetResult ignores later
            // calls.
            this.ClosedAsync = (button) =>
            {
                promise.TrySetResult(button);
            };
            this.Open(fromPresenter);
            var result = await promise.Task;
            // Reset once the task completes, so later closes of this Alert no longer reach the
            // finished promise.
            this.ClosedAsync = null;
            return result;
        }

        public static void Close()
        {
            Close(TimeSpan.Zero);
        }

        public static void Close(double afterDelayInSeconds)
        {
            Close(TimeSpan.FromSeconds(afterDelayInSeconds));
        }

        public static void Close(TimeSpan afterDelay)
        {
            Instance.Close(afterDelay);
        }

        public static void Configure(Configuration configuration)
        {
            // A second call, or a call after any Open, only logs a warning; a null configuration
            // throws only when neither has happened.
            if (globalConfiguration != null || shown)
            {
                Log.Warning("Alert.Configure() should only be called once, before any call to Show(). Ignoring this call.");
                return;
            }

            globalConfiguration = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

	    /// <summary>
	    /// Defaults used when Configure is not called before the first Open; fonts are null unless
	    /// set.
	    /// </summary>
	    public class Configuration
	    {
		    public float CornerRadius { get; set; } = 1f;

		    public float MaximumWidth { get; set; }

		    public Colour MaskColour { get; set; } = Colour.FromARGB(0x66, 0x00, 0x00, 0x00);
		    public Colour BackgroundColour { get; set; } = Colour.FromRGB(0xFF, 0xFF, 0xFF);

		    public Colour InfoModeColour { get; set; } = Colour.FromRGB(0x66, 0x66, 0x66);
		    public Colour ProgressModeColour { get; set; } = Colour.FromRGB(0x66, 0x66, 0x66);
		    public Colour SuccessModeColour { get; set; } = Colour.FromRGB(0x4C, 0xAF, 0x50);
		    public Colour FailureModeColour { get; set; } = Colour.FromRGB(0xF4, 0x43, 0x36);

		    public Colour InfoModeIconColour { get; set; } = Colour.White;
		    public Colour ProgressModeIconColour { get; set; } = Colour.White;
		    public Colour SuccessModeIconColour { get; set; } = Colour.White;
		    public Colour FailureModeIconColour { get; set; } = Colour.White;

		    public Font TitleFont { get; set; }
		    public Colour TitleTextColour { get; set; } = Colour.Black;

		    public Font MessageFont { get; set; }
		    public Colour MessageTextColour { get; set; } = Colour.Black;

            public float ButtonCornerRadius { get; set; } = 1f;
            public float ButtonHeight { get; set; } = 40f;

            public Colour NeutralButtonBackgroundColour { get; set; } = Colour.FromRGB(0x88, 0x88, 0x88);
            public Colour NeutralButtonTextColour { get; set; } = Colour.FromRGB(0xFF, 0xFF, 0xFF);

            public Colour PositiveButtonBackgroundColour { get; set; } = Colour.FromRGB(0x4C, 0xAF, 0x50);
            public Colour PositiveButtonTextColour { get; set; } = Colour.FromRGB(0xFF, 0xFF, 0xFF);

            public Colour NegativeButtonBackgroundColour { get; set; } = Colour.FromRGB(0xF4, 0x43, 0x36);
            public Colour NegativeButtonTextColour { get; set; } = Colour.FromRGB(0xFF, 0xFF, 0xFF);

		    public Font ButtonFont { get; set; }
            public bool UppercaseButtonText { get; set; } = true;
	    }
    }
}
