namespace WelbeBex.Xplat.UI
{
	/// <summary>
	/// How an image is fitted to its view.
	/// </summary>
	public enum ImageScaleMode
	{
		None,
		AspectFill,
		AspectFit,
		ExactFit,
	}
}
