namespace WelbeBex.Xplat.UI
{
	/// <summary>
	/// The shared view that shows alerts.
	/// </summary>
	public interface IAlertView
	{
		bool IsOpen { get; }
	}
}
