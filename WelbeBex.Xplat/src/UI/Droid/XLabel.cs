/*
 * Android text view adapted to the shared label API: by default it shows one black, left-aligned,
 * vertically centred line that ends in an ellipsis. It translates line limits, truncation,
 * gravity, padding, colour and font into TextView settings. The cached Font and the TextSize and
 * Typeface overrides keep each other in step, and the two gravity fields are combined into one
 * Gravity value each time either changes.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Util;
using Font = WelbeBex.Xplat.UI.Font;

namespace WelbeBex.Xplat.UI.Droid {
	public class XLabel : TextView, ILabel {
		// MARK: Constructors

		private HorizontalGravity horizontalGravity;
		private VerticalGravity verticalGravity;
		private Font font;
		/// <summary>
		/// Cached by SetTextColor so TextColour can read back the last colour set.
		/// </summary>
		private Color textColor;

		public XLabel (Context context) : base (context)
		{
			BackgroundColour = Colour.Transparent;
			MaximumLines = 1;
			LineTruncationMode = LineTruncation.Ellipsis;
			HorizontalGravity = HorizontalGravity.Left;
			VerticalGravity = VerticalGravity.Middle;
			TextColour = Colour.Black;
			// Goes through the base setter so the override, which also writes Font.Size, does not
			// build the lazy Font during construction.
			base.TextSize = 14;
		}

		public override void SetTextColor (Color color)
		{
			textColor = color;
			base.SetTextColor (color);
		}

		public override float TextSize { get => base.TextSize;
			set
			{
				// Reading Font here first creates it from the current typeface and size when none
				// was set.
				Font.Size = value;
				base.TextSize = value;
			}
		}
		public override Typeface Typeface {
			get => base.Typeface;
			set
			{
				Font.Typeface = value;
				base.Typeface = value;
			}
		}

		void BindGravity ()
		{
			GravityFlags horizontal;
			switch (horizontalGravity) {
				case WelbeBex.Xplat.UI.HorizontalGravity.Centre:
					horizontal = GravityFlags.CenterHorizontal;
					break;
				case WelbeBex.Xplat.UI.HorizontalGravity.Right:
					horizontal = GravityFlags.Right;
					break;
				default:
					horizontal = GravityFlags.Left;
					break;
			}
			GravityFlags vertical;
			switch (verticalGravity) {
				case Xplat.UI.VerticalGravity.Top:
					vertical = GravityFlags.Top;
					break;
				case Xplat.UI.VerticalGravity.Bottom:
					vertical = GravityFlags.Bottom;
					break;
				default:
					vertical = GravityFlags.CenterVertical;
					break;
			}
			// Horizontal and vertical flags are OR-ed, so Right with Bottom gives Right | Bottom;
			// unknown values fall back to Left and CenterVertical.
			Gravity = horizontal | vertical;
		}
		
		// MARK: Member Variables
		
		public int MaximumLines {
			get {
				var max = MaxLines;
				// Unlimited lines are stored as int.MaxValue and reported as 0, matching the
				// setter: setting 0 or -3 reads back as 0.
				if (max == int.MaxValue)
					max = 0;
				return max;
			}
			set {
				if (value < 1)
					value = int.MaxValue;
				SetMaxLines (value);
			}
		}
		
		public LineTruncation LineTruncationMode {
			// Only a null Ellipsize counts as Clip; any truncation point, not just End, reads as
			// Ellipsis.
			get => Ellipsize == null ? LineTruncation.Clip : LineTruncation.Ellipsis;
			set
			{
				if (value == LineTruncation.Clip)
				{
					Ellipsize = null;
				}
				else
				{
					Ellipsize = TextUtils.TruncateAt.End;
				}
			}
		}
		
		public HorizontalGravity HorizontalGravity { get => horizontalGravity;
			set
			{
				horizontalGravity = value;
				BindGravity();
			}
		}
		public VerticalGravity VerticalGravity { get => verticalGravity;
			set
			{
				verticalGravity = value;
				BindGravity();
			}
		}
		
		/// <summary>
		/// Built lazily from the current typeface and TextSize, which is in actual pixels, when none
		/// has been set.
		/// </summary>
		public Font Font { get
			{
				if (font == null)
				{
					font = new Font(Typeface, new FontSizeValue(TextSize, FontSizeUnit.ActualPixels));
				}

				return font;
			}
			set
			{
				font = value;
				if (value != null)
				{
					// Typeface goes through the override, which also writes the typeface into the
					// Font just stored, keeping both in step.
					Typeface = value;
					switch (value.Size.Unit)
					{
						case FontSizeUnit.DeviceIndependentPixels:
							SetTextSize (global::Android.Util.ComplexUnitType.Dip,value.Size.Value);
							break;
						case FontSizeUnit.ActualPixels:
							SetTextSize (global::Android.Util.ComplexUnitType.Px , value.Size.Value);
							break;
						// Other units go through the TextSize override, so the plain TextView size
						// unit applies and Font.Size is rewritten with the same number.
						default:
							TextSize = value.Size.Value;
							break;
					}
				}
			}
		}
		
		public Colour TextColour { get => textColor;
			set => SetTextColor (value);
		}
		
		public EdgeInsets Padding {
			// Pixel padding is divided by display density and rounded per edge, so at density 3 a
			// PaddingLeft of 10 reads as 3.
			get => new EdgeInsets ((int)Math.Round((PaddingLeft/global::Android.Content.Res.Resources.System.DisplayMetrics.Density)),(int)Math.Round(PaddingTop/global::Android.Content.Res.Resources.System.DisplayMetrics.Density),(int)Math.Round(PaddingRight/global::Android.Content.Res.Resources.System.DisplayMetrics.Density),(int)Math.Round(PaddingBottom/global::Android.Content.Res.Resources.System.DisplayMetrics.Density));
			set => SetPadding (value.Left.dp (), value.Top.dp (), value.Right.dp (), value.Bottom.dp ());
		}
		
		public bool IsHidden {
			get => Visibility != ViewStates.Visible;
			// Setting true uses Gone, not Invisible, so a hidden label frees its layout space.
			set => Visibility = value ? ViewStates.Gone : ViewStates.Visible;
		}
		public float WidthFloat { get => Width;}
		public float HeightFloat { get => Height; }
		public Colour BackgroundColour {
			get => Background as ColorDrawable ?? Colour.Transparent;
			set => Background = value;
		}

		public virtual void ConfigureDefaults ()
		{
		}

		string ILabel.Text {
			get { return Text; }
			set { Text = value; }
		}

		int IView.Width { get { return Width; } }
		int IView.Height { get { return Height; } }
	}
}
