// Stand-in for Android's Android.Widget.TextView: holds text and its styling, calls OnTextChanged on every text change.
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        private string text = "";
        private float textSize;
        private Typeface typeface = Typeface.Default;

        public TextView(Context context) : base(context)
        {
            textSize = TypedValue.ApplyDimension(ComplexUnitType.Sp, 14, Resources.System.DisplayMetrics);
        }

        public string Text
        {
            get => text;
            set
            {
                var before = text.Length;
                text = value ?? "";
                OnTextChanged(new Java.Lang.String(text), 0, before, text.Length);
            }
        }

        public string Hint { get; set; }

        public virtual float TextSize
        {
            get => textSize;
            set => SetTextSize(ComplexUnitType.Sp, value);
        }

        public virtual Typeface Typeface
        {
            get => typeface;
            set => typeface = value;
        }

        public virtual int CurrentTextColor { get; private set; } = Color.Black;

        public ColorStateList TextColors { get; private set; }

        public virtual int CurrentHintTextColor { get; private set; }

        public virtual GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Left;

        public virtual int MaxLines { get; private set; } = int.MaxValue;

        public virtual int MinWidth { get; private set; }

        public TextUtils.TruncateAt Ellipsize { get; set; }

        public virtual InputTypes InputType { get; set; }

        public ITransformationMethod TransformationMethod { get; set; }

        public virtual void SetTextSize(ComplexUnitType unit, float size)
        {
            textSize = TypedValue.ApplyDimension(unit, size, Resources.System.DisplayMetrics);
        }

        /// <summary>
        /// Leaves TextColors null, where Android sets a one-colour list from this colour.
        /// </summary>
        public virtual void SetTextColor(Color color)
        {
            CurrentTextColor = color;
            TextColors = null;
        }

        public virtual void SetTextColor(ColorStateList colors)
        {
            TextColors = colors;
            CurrentTextColor = colors.DefaultColor;
        }

        public virtual void SetHintTextColor(Color color)
        {
            CurrentHintTextColor = color;
        }

        public virtual void SetMaxLines(int maxLines)
        {
            MaxLines = maxLines;
        }

        public virtual void SetMinWidth(int minPixels)
        {
            MinWidth = minPixels;
        }

        /// <summary>
        /// Empty here, so MaxLines stays as it was; Android limits the view to one line.
        /// </summary>
        public virtual void SetSingleLine(bool singleLine)
        {
        }

        protected virtual void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
        }
    }
}
