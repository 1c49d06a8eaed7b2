namespace WelbeBex.Xplat.UI
{
	/// <summary>
	/// Picks the header colour and icon of an alert, one per mode colour in Alert.Configuration.
	/// </summary>
	public enum AlertMode
	{
		Info,
		Progress,
		Success,
		Failure,
	}
}
