using System;

namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// A view that raises Actioned when the user acts on it.
    /// </summary>
    public interface IButtonView : IView
    {
        event EventHandler Actioned;
    }
}
