namespace WelbeBex.Xplat.UI
{
	/// <summary>
	/// Members carry default values Left = 0, Centre = 1, Right = 2.
	/// </summary>
	public enum HorizontalGravity
	{
		Left,
		Centre,
		Right,
	}
}
