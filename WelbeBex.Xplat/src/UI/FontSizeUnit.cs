namespace WelbeBex.Xplat.UI
{
	/// <summary>
	/// ScaledPixels, the default, follows the user's text size setting.
	/// </summary>
	public enum FontSizeUnit
	{
		ScaledPixels,
		DeviceIndependentPixels,
		ActualPixels,
	}
}
