using System;
using System.Reflection;
using Android.Content;

namespace WelbeBex.Xplat.UI
{
    /// <summary>
    /// A factory that provides concrete instances of platform-independent
    /// view interfaces.
    /// </summary>
    public static class ViewFactory
	{
		/// <summary>
		/// Creates a view to represent a view of the given interface type.
		/// </summary>
		/// <param name="context">The context to create the view for.</param>
		/// <param name="configurationDelegate">A configuration delegate, run
		/// after the view has been created and had default settings applied.
		/// </param>
		/// <typeparam name="TView">The type of view to create a concrete
		/// instance of.</typeparam>
		internal static TView CreateView<TView>(Context context, ViewConfigurationDelegate<TView> configurationDelegate = null) where TView : class, IView
		{
		    TView view = null;

		    // Each supported interface is matched by exact type, so an interface derived from one
		    // of these falls through and is not created.
		    Type interfaceType = typeof(TView);

		    if (interfaceType == typeof(IIconTextButton))
		        view = new Droid.XIconTextButton(context) as TView;
		    else if (interfaceType == typeof(IImageButton))
		        view = new Droid.XImageButton(context) as TView;
		    else if (interfaceType == typeof(IImageView))
		        view = new Droid.XImageView(context) as TView;
		    else if (interfaceType == typeof(ILabel))
		        view = new Droid.XLabel(context) as TView;
		    else if (interfaceType == typeof(IListView))
		        view = new Droid.XListView(context) as TView;
		    else if (interfaceType == typeof(IListViewRow))
		        view = new Droid.XListViewRow(context) as TView;
		    else if (interfaceType == typeof(IListViewSectionHeader))
		        view = new Droid.XListViewSectionHeader(context) as TView;
		    else if (interfaceType == typeof(IProgressBar))
		        view = new Droid.XProgressBar(context) as TView;
		    else if (interfaceType == typeof(IContainerView))
		        view = new Droid.XContainerView(context) as TView;
		    else if (interfaceType == typeof(ISlider))
		        view = new Droid.XSlider(context) as TView;
		    else if (interfaceType == typeof(ISpinner))
		        view = new Droid.XSpinner(context) as TView;
		    else if (interfaceType == typeof(ITextButton))
		        view = new Droid.XTextButton(context) as TView;
		    else if (interfaceType == typeof(ITextField))
		        view = new Droid.XTextField(context) as TView;
		    else if (interfaceType == typeof(IToggleSwitch))
		        view = new Droid.XToggleSwitch(context) as TView;
            else if (!interfaceType.IsInterface)
                // Last chance, try and create the given type
		        try
		        {
		            // Any other concrete type must expose a public constructor that takes a single
		            // Context.
		            var args = new object[] { context };
		            view = (TView)Activator.CreateInstance(interfaceType, args);
		        }
                catch (TargetInvocationException ex)
		        {
		            // The reflection wrapper is dropped so the caller sees the exception the
		            // constructor actually threw.
		            throw ex.InnerException ?? ex;
                }

		    // Null here means an interface that is not in the list, or a type whose instance could
		    // not be cast to TView.
		    if (view != null)
		    {
                // Defaults are applied before the delegate runs, so settings made by the caller
                // are never overwritten.
                view.ConfigureDefaults();

                configurationDelegate?.Invoke(view);
                
                return view;
            }

            throw new InvalidOperationException("Creation of '" + typeof(TView).FullName + "' instances has not been implemented.");
		}
	}
}
