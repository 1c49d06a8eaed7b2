namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// A spinning activity indicator.
    /// </summary>
    public interface ISpinner : IView
    {
    }
}
