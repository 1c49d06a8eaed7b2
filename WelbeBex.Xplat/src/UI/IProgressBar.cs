namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// A progress bar.
    /// </summary>
    public interface IProgressBar : IView
    {
    }
}
