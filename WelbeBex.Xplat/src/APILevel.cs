using Android.OS;

namespace WelbeBex.Xplat
{
    public static class APILevel
    {
		public const int LOLLIPOP = 21;
		public const int MARSHMALLOW = 23;

		/// <summary>
		/// True when the device SDK level is equal to or above apiLevel, e.g. AtLeast(28) on API
		/// 29.
		/// </summary>
		public static bool AtLeast(int apiLevel)
		{
			// WORKAROUND: Cast to int required to work around suspected Xamarin bug where
			//  SDK versions higher than defined in the Android Resource Designer Tool
			//  can't be compared using <= since they're defined as constants and cause
			//  the compiler to unreachable code in release builds.
			return (int)Build.VERSION.SdkInt >= apiLevel;
		}
	}
}
