namespace WelbeBex.Xplat.UI
{
	/// <summary>
	/// How text that does not fit is cut.
	/// </summary>
	public enum LineTruncation
	{
		Clip,
		Ellipsis,
	}
}
