// Stand-in for Android's Android.Widget.EditText, so the project builds and runs off Android.
using Android.Content;

namespace Android.Widget
{
    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }
}
