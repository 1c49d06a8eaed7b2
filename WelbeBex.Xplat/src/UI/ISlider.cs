namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// A slider.
    /// </summary>
    public interface ISlider : IView
    {
    }
}
