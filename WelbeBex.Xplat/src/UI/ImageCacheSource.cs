namespace WelbeBex.Xplat.UI
{
	/// <summary>
	/// Flags, so a set of sources can be tested with HasFlag.
	/// </summary>
	[System.Flags]
	public enum ImageCacheSource
	{
		Uncached = 1,
		Memory = 2,
		LocalStorage = 4,
	}
}
