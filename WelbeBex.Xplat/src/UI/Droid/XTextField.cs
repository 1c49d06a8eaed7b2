/*
 * Android EditText that implements the shared text-field and view interfaces, storing most styling
 * values in fields and pushing each into the native widget from its property setter. Background,
 * border width, border colour and corner radius all lead to one routine that rebuilds a
 * GradientDrawable. The two gravity properties lead to one routine that recombines both axes.
 * Font, TextSize and Typeface write through to each other so the stored Font stays in step with
 * the native size and typeface, and native text edits are raised again as TextChanged with the
 * full current text.
 */
using System;

using Android.Content;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Widget;

namespace WelbeBex.Xplat.UI.Droid
{
    public class XTextField : EditText, ITextField, IView
    {
        private float borderWidth;
        private Colour borderColour;
        private float cornerRadius;
        private Colour backgroundColour;
        private HorizontalGravity horizontalGravity;
        private VerticalGravity verticalGravity;
        private Font font;
        private Colour textColour;
        private Colour? placeholderTextColour;
        private bool isMultiLine;

        /// <summary>
        /// Starts as a single-line field with 12dp side padding, centred text and a 1dp black
        /// border on white; border and radius values are in dp because the background routine
        /// converts them.
        /// </summary>
        public XTextField(Context context) : base(context)
        {
            SetMaxLines(1);
            SetSingleLine(true);
            SetPadding(DroidExtensions.dp(12), 0, DroidExtensions.dp(12), 0);
            // Set directly, so the gravity fields keep their defaults; the first gravity property
            // set recomputes both axes from those fields and replaces this centring.
            Gravity = Android.Views.GravityFlags.Center;

            BorderWidth = 1;
            BorderColour = Colour.Black;
            BackgroundColour = Colour.White;
            Font = new Font(Android.Graphics.Typeface.Default, 16);
            TextColour = Colour.Black;
            SetHintTextColor(TextColour.WithAlpha(0.5));
            SetBackgroundDrawable();
        }

        /// <summary>
        /// Example: HorizontalGravity.Centre with VerticalGravity.Top gives CenterHorizontal | Top;
        /// any horizontal value other than Centre or Right maps to Left, and any vertical value
        /// other than Top or Bottom maps to vertical centring.
        /// </summary>
        private void BindGravity()
        {
            Android.Views.GravityFlags horizontal;
            switch (horizontalGravity)
            {
                case HorizontalGravity.Centre:
                    horizontal = Android.Views.GravityFlags.CenterHorizontal;
                    break;
                case HorizontalGravity.Right:
                    horizontal = Android.Views.GravityFlags.Right;
                    break;
                default:
                    horizontal = Android.Views.GravityFlags.Left;
                    break;
            }

            Android.Views.GravityFlags vertical;
            switch (verticalGravity)
            {
                case VerticalGravity.Top:
                    vertical = Android.Views.GravityFlags.Top;
                    break;
                case VerticalGravity.Bottom:
                    vertical = Android.Views.GravityFlags.Bottom;
                    break;
                default:
                    vertical = Android.Views.GravityFlags.CenterVertical;
                    break;
            }

            Gravity = horizontal | vertical;
        }

        /// <summary>
        /// Laid-out size in pixels; both read 0 until the view has been laid out.
        /// </summary>
        public float WidthFloat => Width;
        public float HeightFloat => Height;

        public Colour BackgroundColour
        {
            get
            {
                return backgroundColour;
            }
            set
            {
                backgroundColour = value;
                SetBackgroundDrawable();
            }
        }

        /// <summary>
        /// Hiding uses Gone, so the field gives up its layout space; the getter also reports
        /// Invisible as hidden, though the setter never produces it.
        /// </summary>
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

        public float BorderWidth
        {
            get
            {
                return borderWidth;
            }
            set
            {
                borderWidth = value;
                SetBackgroundDrawable();
            }
        }

        public Colour BorderColour
        {
            get
            {
                return borderColour;
            }
            set
            {
                borderColour = value;
                SetBackgroundDrawable();
            }
        }

        public float CornerRadius
        {
            get
            {
                return cornerRadius;
            }
            set
            {
                cornerRadius = value;
                SetBackgroundDrawable();
            }
        }

        public HorizontalGravity HorizontalGravity
        {
            get
            {
                return horizontalGravity;
            }
            set
            {
                horizontalGravity = value;
                BindGravity();
            }
        }

        public VerticalGravity VerticalGravity
        {
            get
            {
                return verticalGravity;
            }
            set
            {
                verticalGravity = value;
                BindGravity();
            }
        }

        public Font Font
        {
            get
            {
                // Built lazily from the widget's current typeface and its size in actual pixels
                // whenever no font is stored.
                if (font == null)
                {
                    font = new Font(Typeface, new FontSizeValue(TextSize, FontSizeUnit.ActualPixels));
                }
                return font;
            }
            set
            {
                font = value;
                // Goes through the overridden Typeface setter, which writes the typeface back into
                // the Font just stored.
                Typeface = value;
                switch (value.Size.Unit)
                {
                    // Example: 16 in dip is scaled by display density, so on a 2x screen it draws
                    // 32 actual pixels.
                    case FontSizeUnit.DeviceIndependentPixels:
                        SetTextSize(Android.Util.ComplexUnitType.Dip, value.Size.Value);
                        break;
                    case FontSizeUnit.ActualPixels:
                        SetTextSize(Android.Util.ComplexUnitType.Px, value.Size.Value);
                        break;
                    default:
                        // Other units go through the overridden TextSize setter, which applies the
                        // number as scaled pixels and also writes it back into Font.Size.
                        TextSize = value.Size.Value;
                        break;
                }
            }
        }

        public Colour TextColour
        {
            get
            {
                return textColour;
            }
            set
            {
                textColour = value;
                // The base call is needed because this class's SetTextColor override routes back
                // into this setter and would recurse without end. The hint follows the text at
                // half opacity until a placeholder colour is set.
                base.SetTextColor(value);
                if (!placeholderTextColour.HasValue)
                {
                    SetHintTextColor(value.WithAlpha(0.5));
                }
            }
        }

        /// <summary>
        /// Reads Transparent until set, even while the hint is drawn in the half-opacity text
        /// colour; once set it can't be cleared, so later TextColour changes leave the hint alone.
        /// </summary>
        public Colour PlaceholderTextColour
        {
            get
            {
                return (placeholderTextColour ?? Colour.Transparent);
            }
            set
            {
                placeholderTextColour = value;
                SetHintTextColor(value);
            }
        }

        public string PlaceholderText
        {
            get
            {
                return Hint;
            }
            set
            {
                Hint = value;
            }
        }

        public bool IsMultiLine
        {
            get
            {
                return isMultiLine;
            }
            set
            {
                // Turning this on replaces Gravity with Top alone, dropping the stored horizontal
                // and vertical gravity until one of those properties is set again; turning it off
                // leaves Gravity unchanged.
                isMultiLine = value;
                SetSingleLine(!isMultiLine);
                if (isMultiLine)
                {
                    Gravity = isMultiLine ? Android.Views.GravityFlags.Top : Android.Views.GravityFlags.Center;
                }
            }
        }

        public bool IsMasked
        {
            get
            {
                // Compares the whole InputType, so any extra flags combined with the text class
                // and password variation read as not masked.
                return InputType == (InputTypes.ClassText | InputTypes.TextVariationPassword);
            }
            set
            {
                if (value)
                {
                    InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
                    // The transformation method is what draws the characters as dots; setting it
                    // to null in the other branch shows them as typed.
                    TransformationMethod = new Android.Text.Method.PasswordTransformationMethod();
                }
                else
                {
                    // Plain text input: the text class without the password variation.
                    InputType = InputTypes.ClassText;
                    TransformationMethod = null;
                }
            }
        }

        public virtual void ConfigureDefaults()
        {
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>
        /// A new drawable is built on each call, so every setter's change shows at once. Example:
        /// CornerRadius 4 becomes dp(4) pixels; a zero or negative radius or border width leaves
        /// out the corners or the stroke.
        /// </summary>
        private void SetBackgroundDrawable()
        {
            GradientDrawable gradientDrawable = new GradientDrawable();
            gradientDrawable.SetColor((Android.Graphics.Color)BackgroundColour);
            if (CornerRadius > 0)
            {
                gradientDrawable.SetCornerRadius(DroidExtensions.dp(CornerRadius));
            }
            if (BorderWidth > 0)
            {
                gradientDrawable.SetStroke(DroidExtensions.dp(BorderWidth), BorderColour);
            }
            Background = gradientDrawable;
        }

        /// <summary>
        /// Sends native-style colour calls into TextColour so the stored colour and the hint colour
        /// stay in step.
        /// </summary>
        public override void SetTextColor(Android.Graphics.Color color)
        {
            TextColour = color;
        }

        public override float TextSize
        {
            get
            {
                return base.TextSize;
            }
            // Also updates Font.Size, going through the Font getter, which first builds a Font if
            // none is stored.
            set
            {
                Font.Size = value;
                base.TextSize = value;
            }
        }

        public override Android.Graphics.Typeface Typeface
        {
            get
            {
                return base.Typeface;
            }
            set
            {
                Font.Typeface = value;
                base.Typeface = value;
            }
        }

        /// <summary>
        /// Runs for every native change, including text set from code, and passes the whole current
        /// text rather than the changed range; the null check covers changes made before anyone
        /// subscribes.
        /// </summary>
        protected override void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            TextChanged?.Invoke(this, new TextChangedEventArgs(Text));
        }

        #region ITextField

        /// <inheritdoc/>
        string ITextField.Text
        {
            get
            {
                return Text;
            }
            set
            {
                Text = value;
            }
        }

        #endregion ITextField

        /// <summary>
        /// Explicit IView members give the int pixel size beside the float versions above.
        /// </summary>
        int IView.Width => Width;
        int IView.Height => Height;
    }
}
