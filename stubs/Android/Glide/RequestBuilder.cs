// Replacement for Glide's Bumptech.Glide.RequestBuilder: fetches a PNG off the main thread, keeps it in memory by URL, and delivers it on the main thread; a new load into a view clears the view's previous one.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;
using Bumptech.Glide.Load;
using Bumptech.Glide.Load.Engine;
using Bumptech.Glide.Load.Model;
using Bumptech.Glide.Load.Resource.Drawable;
using Bumptech.Glide.Request;
using Bumptech.Glide.Request.Target;

namespace Bumptech.Glide
{
    public class RequestBuilder : Java.Lang.Object
    {
        private class ViewTarget : Java.Lang.Object, ITarget, IRequest
        {
            public readonly CancellationTokenSource Cancellation = new CancellationTokenSource();

            public IRequest Request => this;

            public void Clear()
            {
                Cancellation.Cancel();
            }
        }

        private static readonly HttpClient client = new HttpClient();
        /// <summary>
        /// Grows without limit and never evicts, unlike Glide's size-bounded memory cache, and
        /// there is no disk cache either.
        /// </summary>
        private static readonly Dictionary<string, Bitmap> memoryCache = new Dictionary<string, Bitmap>();
        private static readonly ConditionalWeakTable<ImageView, ViewTarget> viewTargets = new ConditionalWeakTable<ImageView, ViewTarget>();

        private readonly GlideUrl model;
        private IRequestListener listener;
        private DrawableTransitionOptions transitionOptions;

        internal RequestBuilder(GlideUrl model)
        {
            this.model = model;
        }

        public RequestBuilder Listener(IRequestListener requestListener)
        {
            listener = requestListener;
            return this;
        }

        public RequestBuilder Transition(DrawableTransitionOptions transitionOptions)
        {
            this.transitionOptions = transitionOptions;
            return this;
        }

        /// <summary>
        /// Checks nothing about the calling thread, where Glide throws when Into(ImageView) is
        /// called off the main thread.
        /// </summary>
        public ITarget Into(ImageView view)
        {
            var target = new ViewTarget();
            // A new load into a view clears that view's previous request.
            lock (viewTargets)
            {
                if (viewTargets.TryGetValue(view, out var previous))
                    previous.Clear();
                viewTargets.AddOrUpdate(view, target);
            }
            Task.Run(() => Fetch(view, target));
            return target;
        }

        private async Task Fetch(ImageView view, ViewTarget target)
        {
            var url = model.ToStringUrl();
            var dataSource = DataSource.MemoryCache;
            Bitmap bitmap;
            GlideException error = null;
            lock (memoryCache)
                memoryCache.TryGetValue(url, out bitmap);
            if (bitmap == null)
            {
                dataSource = DataSource.Remote;
                try
                {
                    using (var request = new HttpRequestMessage(HttpMethod.Get, url))
                    {
                        foreach (var header in model.Headers.Headers)
                            request.Headers.Add(header.Key, header.Value);
                        // Two loads of the same uncached URL each fetch it, where Glide joins them
                        // into one job.
                        using (var response = await client.SendAsync(request, target.Cancellation.Token))
                        {
                            response.EnsureSuccessStatusCode();
                            bitmap = DecodePng(await response.Content.ReadAsByteArrayAsync(target.Cancellation.Token));
                        }
                    }
                    lock (memoryCache)
                        memoryCache[url] = bitmap;
                }
                catch (Exception e)
                {
                    error = new GlideException(e.Message);
                }
            }
            new Handler(Looper.MainLooper).Post(() => Deliver(view, target, bitmap, dataSource, error));
        }

        private void Deliver(ImageView view, ViewTarget target, Bitmap bitmap, DataSource dataSource, GlideException error)
        {
            if (target.Cancellation.IsCancellationRequested)
                return;
            if (bitmap == null)
            {
                listener?.OnLoadFailed(error, model, target, true);
                return;
            }
            var drawable = new BitmapDrawable(view.Context.Resources, bitmap);
            if (listener?.OnResourceReady(drawable, model, target, dataSource, true) == true)
                return;
            var transition = transitionOptions?.TransitionFactory.Build(dataSource, true);
            if (transition == null || !transition.Transition(drawable, view))
                view.SetImageDrawable(drawable);
        }

        /// <summary>
        /// Only PNG is accepted, and only the width and height are read from its header, into a
        /// bitmap without pixels, where Glide decodes the image itself and many other formats.
        /// </summary>
        private static Bitmap DecodePng(byte[] data)
        {
            var signature = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data.Length < 24 || !data.AsSpan(0, 8).SequenceEqual(signature))
                throw new FormatException("Not a PNG image.");
            return Bitmap.CreateBitmap(ReadInt(data, 16), ReadInt(data, 20), Bitmap.Config.Argb8888);
        }

        private static int ReadInt(byte[] data, int offset)
        {
            return data[offset] << 24 | data[offset + 1] << 16 | data[offset + 2] << 8 | data[offset + 3];
        }
    }
}
