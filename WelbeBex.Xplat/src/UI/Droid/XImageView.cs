/*
 * Android image view that maps the shared image-view API onto Android scale types, visibility and
 * background, and loads remote images with Glide. SetImageFromURL shows any placeholder, builds a
 * GlideUrl carrying the request headers, and starts a Glide request. That request's listener
 * passes the result to the completion handler on the main thread, and its TransitionFactory
 * decides for each load whether to cross-fade. The returned target is kept in glideTarget so
 * CancelCurrentImageLoad can clear that request, and a later load replaces it.
 */
using System;
using Android.Content;
using Android.Graphics.Drawables;

using AndroidImageView = Android.Widget.ImageView;

using Bumptech.Glide;
using Bumptech.Glide.Load.Model;
using Bumptech.Glide.Load.Resource.Drawable;
using Bumptech.Glide.Request.Target;
using Bumptech.Glide.Request.Transition;

namespace WelbeBex.Xplat.UI.Droid
{
	public class XImageView : AndroidImageView, IImageView
	{
		#region Internal Nested Types

		private class TransitionFactory : Java.Lang.Object, ITransitionFactory
		{
			/// <summary>
			/// Held weakly so a pending Glide load does not keep the options alive; once they are
			/// collected, Build returns null and the image appears with no transition.
			/// </summary>
			private readonly WeakReference<ImageViewLoadOptions> optionsRef;

			public TransitionFactory (ImageViewLoadOptions options)
			{
				optionsRef = new WeakReference<ImageViewLoadOptions> (options);
			}

			public ITransition Build (Bumptech.Glide.Load.DataSource dataSource, bool isFirstResource)
			{
				if (optionsRef.TryGetTarget (out var options)) {
					var source = dataSource.ToImageCacheSource ();
					// Cross-fades only when the source the image came from is one of the flagged
					// sources; any other source gets null, so the image appears without animation.
					if (options.AnimateTransitionFromCacheSource.HasFlag (source)) {
						var transition = new DrawableCrossFadeFactory.Builder ((int)options.TransitionDuration.TotalMilliseconds)
							.SetCrossFadeEnabled (true);
						return transition.Build ().Build (dataSource, isFirstResource);
					}
				}
				return null;
			}
		}

		#endregion

		// MARK: Constructors

		private ITarget glideTarget;

		public XImageView (Context context) : base (context)
		{
			ScaleMode = ImageScaleMode.ExactFit;
		}

		// MARK: Member Variables

		public Image Image {
			get {
				var drawable = Drawable;
				if (drawable is BitmapDrawable bitmapDrawable)
					return bitmapDrawable.Bitmap;
				else if (drawable is TransitionDrawable transitionDrawable) {
					// A cross-fade leaves a TransitionDrawable; its layers are scanned from the
					// last one down and the first bitmap found is returned, giving null when no
					// layer is a bitmap.
					for (var i = transitionDrawable.NumberOfLayers - 1; i >= 0; i--) {
						var layer = transitionDrawable.GetDrawable (i);
						if (layer is BitmapDrawable layerBitmapDrawable)
							return layerBitmapDrawable.Bitmap;
					}
				}
				return null;
			}
			set {
				SetImageBitmap (value);
			}
		}

		public ImageScaleMode ScaleMode {
			get {
				var scaleType = GetScaleType ();
				if (scaleType == ScaleType.CenterCrop)
					return ImageScaleMode.AspectFill;
				else if (scaleType == ScaleType.CenterInside)
					return ImageScaleMode.AspectFit;
				else if (scaleType == ScaleType.FitXy)
					return ImageScaleMode.ExactFit;
				return ImageScaleMode.None;
			}
			set {
				// Any mode other than the three listed, including None, becomes Center, which the
				// getter reads back as None; scale types set directly, such as FitCenter, also
				// read as None.
				switch (value) {
					case ImageScaleMode.AspectFill:
						SetScaleType (ScaleType.CenterCrop);
						break;
					case ImageScaleMode.AspectFit:
						SetScaleType (ScaleType.CenterInside);
						break;
					case ImageScaleMode.ExactFit:
						SetScaleType (ScaleType.FitXy);
						break;
					default:
						SetScaleType (ScaleType.Center);
						break;
				}
			}
		}

		public void SetImageFromURL (Uri url, ImageViewLoadOptions options)
		{
			if (url == null)
				throw new ArgumentNullException (nameof (url));

			// A null options argument means defaults, so later reads of options need no null
			// checks.
			options = options ?? new ImageViewLoadOptions ();

			if (options.PlaceholderImage != null)
				Image = options.PlaceholderImage;

			Log.Verbose ($"[{nameof (XImageView)}] {url} load starting…");
			var headerBuilder = new LazyHeaders.Builder ();
			if (options.RequestHeaders != null) {
				foreach (var header in options.RequestHeaders) {
					headerBuilder.AddHeader (header.Key, header.Value);
				}
			}
			var glideUrl = new GlideUrl (url.AbsoluteUri, headerBuilder.Build ());
			var listener = new System.Action<ImageLoadResult> (result => {
				// The handler is read when the load finishes, not when it starts, so a handler set
				// on the same options object after this call is still used.
				var completionHandler = options.CompletionHandler;
				if (completionHandler != null) {
					Async.DoOnMain (() => {
						completionHandler (result);
					});
				}
			});
			// Into returns the target bound to this view; keeping it lets CancelCurrentImageLoad
			// clear the request later.
			glideTarget = Glide.With (this)
				.Load (glideUrl)
				.Listener (new ImageLoadListener (listener))
				.Transition (DrawableTransitionOptions.With (new TransitionFactory (options)))
				.Into (this);
		}

		public void CancelCurrentImageLoad ()
		{
			if (glideTarget != null) {
				// Clearing and nulling the target makes a second call do nothing until another
				// load starts.
				glideTarget.Request?.Clear ();
				glideTarget = null;
			}
		}

		public bool IsHidden {
			// Invisible and Gone both read as hidden, while setting true always uses Gone, so the
			// view also stops taking layout space.
			get { return Visibility != Android.Views.ViewStates.Visible; }
			set { Visibility = value ? Android.Views.ViewStates.Gone : Android.Views.ViewStates.Visible; }
		}
		public float WidthFloat { get { return Width; } }
		public float HeightFloat { get { return Height; } }
		public Colour BackgroundColour {
			get {
				// Backgrounds that are not plain colour drawables read as Transparent.
				return (Background as ColorDrawable) ?? Colour.Transparent;
			}
			set {
				Background = value;
			}
		}

		public virtual void ConfigureDefaults ()
		{
		}

		int IView.Width { get { return Width; } }
		int IView.Height { get { return Height; } }
	}
}
