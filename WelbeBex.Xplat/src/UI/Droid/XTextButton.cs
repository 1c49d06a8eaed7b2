/*
 * Turns an XLabel into a tappable button with a drawn background: a filled, optionally rounded and
 * bordered shape, highlighted on press either by a ripple or by a pressed-state drawable. Each
 * background setter stores its value and rebuilds the whole drawable through
 * SetBackgroundDrawable. The text colour is stored apart from the colour shown: disabled buttons
 * show it at half alpha, and touch events swap in an optional highlighted text colour while
 * pressed. Actioned is the view's Click event.
 */
namespace WelbeBex.Xplat.UI.Droid
{
	using System;
	using System.Linq;
	using Android.Content;
	using Android.Graphics;
	using Android.Widget;
	using Android.Support.V4.Content;
	using Android.Content.Res;
	using Android.Graphics.Drawables;
	using Serilog;

	public class XTextButton : XLabel, ITextButton
	{
		private bool useRippleHighlight;

		private float borderWidth;
		private Colour borderColour;
		private float cornerRadius;
		private Colour backgroundColour;

		/// <summary>
		/// Tells SetBackgroundDrawable to use highlightedBackgroundColour instead of a colour
		/// derived from the background.
		/// </summary>
		private bool highlightedBackgroundColourSet;
		private Colour highlightedBackgroundColour = Colour.Transparent;
		private Colour textColour;
		private Colour? highlightedTextColour;

		public XTextButton(Context context)
			: base(context)
		{
			// Set first so the background built by the setters below uses the right highlight
			// mode.
			this.UseRippleHighlight = true;
			this.BackgroundColour = Colour.White;
			this.HighlightedBackgroundColour = Colour.FromRGB(200, 200, 200);
			this.BorderWidth = 1;
			this.BorderColour = Colour.Black;
			this.Gravity = Android.Views.GravityFlags.Center;
			this.Font = new Font(Typeface.DefaultBold, 16);
			this.TextColour = Colour.Black;
		}

		public override bool OnTouchEvent(Android.Views.MotionEvent e)
		{
			switch (e.Action)
			{
				case Android.Views.MotionEventActions.Down:
				case Android.Views.MotionEventActions.HoverEnter:
				case Android.Views.MotionEventActions.ButtonPress:
					// The highlighted text colour is applied only when one was set and the button
					// is enabled.
					if (this.Enabled && this.highlightedTextColour != null)
					{
						base.TextColour = this.highlightedTextColour.Value;
					}
					break;
				case Android.Views.MotionEventActions.Up:
				case Android.Views.MotionEventActions.Cancel:
				case Android.Views.MotionEventActions.Outside:
				case Android.Views.MotionEventActions.HoverExit:
				case Android.Views.MotionEventActions.ButtonRelease:
					// Release, cancel or hover exit restores the stored colour, at half alpha when
					// disabled.
					base.TextColour = this.Enabled ? this.textColour : this.textColour.WithAlpha(0.5);
					break;
			}
			// Base handling still runs, so click and pressed-state behaviour is unchanged.
			return base.OnTouchEvent(e);
		}

		public virtual bool UseRippleHighlight
		{
			get => this.useRippleHighlight;
			set
			{
				// Ripples need API 21, so on older devices this stays false whatever is assigned.
				// No rebuild happens here; the next background setter uses the value.
				this.useRippleHighlight = value && APILevel.AtLeast(APILevel.LOLLIPOP);
			}
		}

		public virtual float BorderWidth
		{
			get => this.borderWidth;
			set
			{
				// Each background property rebuilds the drawable at once, so setting several
				// builds it several times.
				this.borderWidth = value;
				this.SetBackgroundDrawable();
			}
		}

		public virtual Colour BorderColour
		{
			get => this.borderColour;
			set
			{
				this.borderColour = value;
				this.SetBackgroundDrawable();
			}
		}

		public virtual float CornerRadius
		{
			get => this.cornerRadius;
			set
			{
				this.cornerRadius = value;
				this.SetBackgroundDrawable();
			}
		}

		public virtual Colour HighlightedBackgroundColour
		{
			get => this.highlightedBackgroundColour;
			set
			{
				this.highlightedBackgroundColour = value;
				this.highlightedBackgroundColourSet = true;
				this.SetBackgroundDrawable();
			}
		}

		public virtual Colour HighlightedTextColour
		{
			// Transparent is returned when none is set, but touch handling treats unset as no
			// highlight.
			get => this.highlightedTextColour ?? Colour.Transparent;
			set => this.highlightedTextColour = value;
		}

		public virtual bool IsEnabled
		{
			get => this.Enabled;
			set
			{
				// Reassigning TextColour reapplies the half-alpha rule for the new enabled state.
				this.Enabled = value;
				// Rebind text colour
				this.TextColour = this.TextColour;
			}
		}

		public event EventHandler Actioned
		{
			add => this.Click += value;
			remove => this.Click -= value;
		}

		public virtual Colour TextColour
		{
			get => this.textColour;
			set
			{
				this.textColour = value;
				// The shown colour is half alpha while disabled; the stored value keeps full
				// alpha.
				base.TextColour = this.Enabled ? this.textColour : this.textColour.WithAlpha(0.5);
			}
		}

		public virtual Colour BackgroundColour
		{
			get => this.backgroundColour;
			set
			{
				this.backgroundColour = value;
				this.SetBackgroundDrawable();
			}
		}

		private void SetBackgroundDrawable()
		{
			// An explicit highlight colour wins; otherwise ripples use a contrasting black or
			// white and the pressed drawable a darker shade of the background.
			var highlightColour = this.highlightedBackgroundColourSet ? this.highlightedBackgroundColour :
				this.useRippleHighlight ? this.backgroundColour.ContrastingBlackOrWhite() : this.backgroundColour.DarkerShade();

			var normalDrawable = new GradientDrawable();
			normalDrawable.SetColor((Color)this.backgroundColour);
			// Corner radius and border width are held in dp and converted here.
			normalDrawable.SetCornerRadius(DroidExtensions.dp(this.CornerRadius));
			normalDrawable.SetStroke(DroidExtensions.dp(this.BorderWidth), (Color)this.BorderColour);

			if (this.useRippleHighlight)
			{
				// The ripple gets the normal shape as content and the same corner radius, so it is
				// clipped to the button's shape.
				this.Background = new MaskedRippleDrawable(
					normalDrawable,
					highlightColour,
					DroidExtensions.dp(this.CornerRadius));
			}
			else
			{
				var highlightedDrawable = new GradientDrawable();
				highlightedDrawable.SetColor((Color)highlightColour);
				highlightedDrawable.SetCornerRadius(DroidExtensions.dp(this.CornerRadius));
				highlightedDrawable.SetStroke(DroidExtensions.dp(this.BorderWidth), (Color)this.BorderColour);

				var drawable = new StateListDrawable();
				// The pressed state is added before the wildcard because a StateListDrawable uses
				// the first matching entry.
				drawable.AddState(new int[] { Android.Resource.Attribute.StatePressed }, highlightedDrawable);
				drawable.AddState(Android.Util.StateSet.WildCard.ToArray(), normalDrawable);
				this.Background = drawable;
			}
		}

		#region Interface Explicit Implementations

		string ITextButton.Text
		{
			get => this.Text;
			set => this.Text = value;
		}

		/// <summary>
		/// The interface sizes are the view's current Android pixel width and height.
		/// </summary>
		int IView.Width => this.Width;

		int IView.Height => this.Height;
		#endregion
	}
}
