/*
 * Receives Glide's success and failure callbacks for one image request, logs them, and turns them
 * into an ImageLoadResult for a completion handler. On success it pulls a Bitmap out of the
 * resource and records which cache served it.
 */
using System;
using Bumptech.Glide.Load;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Net;

namespace WelbeBex.Xplat.UI
{
    class ImageLoadListener : Java.Lang.Object, IRequestListener
    {
        readonly Action<ImageLoadResult> completionHandler;

        public ImageLoadListener (Action<ImageLoadResult> completionHandler)
        {
            // Held by the pending load, so the handler stays alive until the load reports even
            // when nothing else holds it.
            this.completionHandler = completionHandler;
        }
        
        public bool OnLoadFailed (GlideException ex, Java.Lang.Object model, ITarget target, bool isFirstResource)
        {
            var uri = UrlFromModel(model);

            Log.Warning ($"[XImageView] {uri} load failed.", ex);

            if (this.completionHandler != null) {
                // Create result.
                var result = new ImageLoadResult (uri) {
                    Error = ex,
                };
                completionHandler (result);
            }

            // Returning false lets Glide carry on with its own failure handling for the target,
            // such as showing an error placeholder.
            return false;
        }

        public bool OnResourceReady (Java.Lang.Object resource, Java.Lang.Object model, ITarget target, DataSource dataSource, bool isFirstResource)
        {
            var uri = UrlFromModel(model);
            var cacheSource = dataSource.ToImageCacheSource ();

            Log.Verbose ($"[XImageView] {uri} loaded, via cache: {cacheSource}", null);

            if (this.completionHandler != null) {
                // Create result.
                var result = new ImageLoadResult (uri) {
                    CacheSource = cacheSource
                };

                Bitmap bitmap;
                var drawable = resource as BitmapDrawable;
                if (drawable != null) {
                    bitmap = drawable.Bitmap;
                } else if (resource is Bitmap) {
                    bitmap = (Bitmap)resource;
                } else {
                    // Only BitmapDrawable and Bitmap resources are handled; any other type throws
                    // here, before the handler is called.
                    throw new Exception ($"Unknown Glide resource type {resource?.GetType ()}");
                }

                // For some reason Glide drawables are always Density = 0.
                bitmap.Density = 160;

                // The bitmap now carries 160, Android's baseline density, so it is scaled by the
                // screen density when drawn.
                result.Image = bitmap;

                completionHandler (result);
            }
            
            // Returning false leaves Glide to deliver the resource to the target as usual.
            return false;
        }

        /// <summary>
        /// Android Uri models use their string form, and GlideUrl models use their URL string.
        /// </summary>
        System.Uri UrlFromModel(Java.Lang.Object model)
        {
            // Convert from model to string URL.
            string urlStr;
            if (model is Android.Net.Uri) {
                urlStr = model.ToString();
            } else if (model is Bumptech.Glide.Load.Model.GlideUrl) {
                urlStr = ((Bumptech.Glide.Load.Model.GlideUrl)model).ToStringUrl();
            } else {
                urlStr = null;
            }

            return new System.Uri (urlStr);
        }
    }
}
