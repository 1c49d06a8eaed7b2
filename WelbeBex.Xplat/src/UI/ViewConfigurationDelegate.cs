/*
 * Callback that configures a view of reference type; contravariance lets a handler for a base type
 * serve derived views.
 */
namespace WelbeBex.Xplat.UI
{
	public delegate void ViewConfigurationDelegate<in TView>(TView view) where TView : class;
}
