/*
 * Checks colour arithmetic, bundled font lookup, image point sizes and tinting, ImageMemoryCache
 * eviction, XImageView scale modes, and XImageView URL loading against a local PngServer. The Load
 * helper starts a load and blocks until its completion handler runs, reading the view's state
 * inside the handler on the main thread. StartLoad starts a load whose handler is referenced only
 * by the load. PngServer's SlowRequested and SlowGate events let a test hold a request open while
 * it cancels the load, replaces it or forces a garbage collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using WelbeBex.Xplat;
using WelbeBex.Xplat.UI;
using WelbeBex.Xplat.UI.Droid;
using Xunit;

namespace WelbeBex.Tests
{
    /// <summary>
    /// Colours, fonts, images, the image cache and XImageView, loading from a server on 127.0.0.1.
    /// </summary>
    [Collection("Bootstrapper")]
    public class UIImageTests
    {
        /// <summary>
        /// Serves a 4x3 PNG header on a free port; /missing gives 404 and /slow waits for SlowGate.
        /// Keeps the X-Test header of each request.
        /// </summary>
        private sealed class PngServer : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            /// <summary>
            /// One entry per request, null when the request had no X-Test header; Answer runs
            /// concurrently, so it writes under a lock.
            /// </summary>
            public readonly List<string> Headers = new List<string>();
            /// <summary>
            /// Set when a /slow request arrives; SlowGate is what releases that request, opened by
            /// the test or by Dispose.
            /// </summary>
            public readonly ManualResetEventSlim SlowRequested = new ManualResetEventSlim();
            public readonly ManualResetEventSlim SlowGate = new ManualResetEventSlim();
            public readonly string Url;

            public PngServer()
            {
                // Port 0 makes the system choose a free port, and the probe is stopped so that
                // HttpListener can bind the same port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
                probe.Stop();
                listener.Prefixes.Add(Url);
                listener.Start();
                Task.Run(Serve);
            }

            private async Task Serve()
            {
                while (true)
                {
                    HttpListenerContext context;
                    try
                    {
                        // GetContextAsync throws once the listener is closed, which ends the loop.
                        context = await listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    // Each request is answered on its own task, so a held /slow request does not
                    // delay the others.
                    _ = Task.Run(() => Answer(context));
                }
            }

            private void Answer(HttpListenerContext context)
            {
                lock (Headers)
                    Headers.Add(context.Request.Headers["X-Test"]);
                var path = context.Request.Url.AbsolutePath;
                if (path == "/slow")
                {
                    SlowRequested.Set();
                    // The request waits at most five seconds for the gate and then is answered
                    // anyway.
                    SlowGate.Wait(5000);
                }
                try
                {
                    // /missing gets a 404 with an empty body; any other path gets the fixed image
                    // bytes with the default 200 status.
                    if (path == "/missing")
                        context.Response.StatusCode = 404;
                    else
                        context.Response.OutputStream.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 4, 0, 0, 0, 3, 8, 6, 0, 0, 0 });
                    // Any failure while answering is swallowed, so it never faults the answering
                    // task.
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }

            public void Dispose()
            {
                // The gate is opened before the listener closes so that any held /slow answer can
                // finish.
                SlowGate.Set();
                listener.Close();
            }
        }

        private class Loaded
        {
            /// <summary>
            /// Shown is the view's image right after the load starts; the other fields are filled
            /// inside the completion handler.
            /// </summary>
            public Image Shown;
            public ImageLoadResult Result;
            public bool OnMain;
            public Drawable Drawable;
            public Image Image;
        }

        private readonly Activity activity = new Activity();

        private static Bitmap NewBitmap(int width, int height) => Bitmap.CreateBitmap(width, height, Bitmap.Config.Argb8888);

        private static Thread MainThread()
        {
            var main = new TaskCompletionSource<Thread>();
            // Posting to the main thread and waiting on the result gives the Thread object that
            // Load compares against.
            Async.DoOnMain(() => main.SetResult(Thread.CurrentThread));
            Assert.True(main.Task.Wait(5000));
            return main.Task.Result;
        }

        /// <summary>
        /// Starts a load and waits for its completion handler; the view is read in the handler, on
        /// the main thread.
        /// </summary>
        private static Loaded Load(XImageView view, Uri url, ImageViewLoadOptions options)
        {
            var main = MainThread();
            var loaded = new Loaded();
            var done = new ManualResetEventSlim();
            options.CompletionHandler = (result) =>
            {
                loaded.Result = result;
                loaded.OnMain = Thread.CurrentThread == main;
                loaded.Drawable = view.Drawable;
                loaded.Image = view.Image;
                done.Set();
            };
            // Shown is read straight after the call, before the load completes, so it shows what
            // the view displays while loading.
            view.SetImageFromURL(url, options);
            loaded.Shown = view.Image;
            Assert.True(done.Wait(10000));
            return loaded;
        }

        [Theory]
        [InlineData(100, 75, 255)]
        [InlineData(10, 0, 255)]
        [InlineData(200, 175, 0)]
        public void ColourDarkerShadeAndContrast(byte grey, byte darker, byte contrast)
        {
            var colour = Colour.FromARGB(128, grey, grey, grey);

            // The three cases expect a darker shade 25 lower with alpha kept: 100 gives 75, 200
            // gives 175, and 10 gives 0, not a negative value. The contrast colour is opaque white
            // for greys 100 and 10 and opaque black for 200.
            Assert.Equal(Colour.FromARGB(128, darker, darker, darker), colour.DarkerShade());
            Assert.Equal(Colour.FromRGB(contrast, contrast, contrast), colour.ContrastingBlackOrWhite());
        }

        [Fact]
        public void FontLoadsABundledFontOrTheRegularSystemFont()
        {
            TestBootstrap.Ensure();
            var folder = Path.Combine(Path.GetTempPath(), "WelbeBexUI-" + Guid.NewGuid());
            Directory.CreateDirectory(folder);
            // A one-byte file named after the family without spaces plus the style is enough for
            // Font.Bundled to find it in the assets folder; a style with no file falls back to
            // Typeface.Default.
            File.WriteAllBytes(Path.Combine(folder, "UITestSans-Bold.ttf"), new byte[1]);
            var assets = Application.Context.Assets;
            var oldFolder = assets.Folder;
            assets.Folder = folder;
            try
            {
                var font = Font.Bundled("UI Test Sans", "Bold", 18);

                Assert.NotSame(Typeface.Default, font.Typeface);
                Assert.Equal(18, font.Size.Value);
                Assert.Same(Typeface.Default, (Typeface)Font.Bundled("UI Test Sans", "Black", 18));
            }
            finally
            {
                assets.Folder = oldFolder;
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ImageMeasuresPointsAndTintsIntoANewImage()
        {
            var bitmap = NewBitmap(96, 48);
            // At density 320, twice the baseline 160, the 96 by 48 pixel bitmap measures 48 by 24
            // points, and the tinted copy keeps those sizes.
            bitmap.Density = 320;
            Image image = bitmap;

            var tinted = image.TintedImage(Colour.White);

            Assert.Equal((48, 24), (image.Width, image.Height));
            Assert.NotSame(bitmap, (Bitmap)tinted);
            Assert.Equal((48, 24), (tinted.Width, tinted.Height));
        }

        [Fact]
        public void ImageMemoryCacheEvictsByPixelBytes()
        {
            // The limit is 800 bytes, room for two 10 by 10 ARGB bitmaps of 400 bytes each, so
            // putting "c" evicts the oldest key, "a".
            var cache = new ImageMemoryCache(2 * 10 * 10 * 4);

            cache.Put("a", NewBitmap(10, 10));
            cache.Put("b", NewBitmap(10, 10));
            cache.Put("c", NewBitmap(10, 10));
            Assert.Equal(new[] { "b", "c" }, cache.Keys);

            var dense = NewBitmap(20, 10);
            dense.Density = 320;
            // The 20 by 10 bitmap is 800 bytes however dense it is, so the cost is counted in
            // pixels and "d" alone fills the cache.
            cache.Put("d", dense);
            Assert.Equal(new[] { "d" }, cache.Keys);
        }

        [Theory]
        [InlineData(ImageScaleMode.None, ImageView.ScaleType.Center)]
        [InlineData(ImageScaleMode.AspectFill, ImageView.ScaleType.CenterCrop)]
        [InlineData(ImageScaleMode.AspectFit, ImageView.ScaleType.CenterInside)]
        [InlineData(ImageScaleMode.ExactFit, ImageView.ScaleType.FitXy)]
        public void ImageViewScaleModesMapToScaleTypes(ImageScaleMode mode, ImageView.ScaleType scaleType)
        {
            var view = new XImageView(activity) { ScaleMode = mode };

            Assert.Equal(scaleType, view.GetScaleType());
            Assert.Equal(mode, view.ScaleMode);
        }

        [Fact]
        public void ImageViewLoadsAURLThenTheSameURLFromMemory()
        {
            using (var server = new PngServer())
            {
                // The GUID query makes the URL unique, so no earlier test's cached copy can answer
                // it.
                var url = new Uri(server.Url + "image.png?" + Guid.NewGuid());
                var placeholder = NewBitmap(1, 1);
                var view = new XImageView(activity);
                var options = new ImageViewLoadOptions { PlaceholderImage = placeholder, AnimateTransitionFromCacheSource = ImageCacheSource.Memory };
                options.RequestHeaders["X-Test"] = "yes";

                var first = Load(view, url, options);
                // The placeholder is shown at once, and the first load comes from the network,
                // with its handler on the main thread and the header sent.
                Assert.Same(placeholder, (Bitmap)first.Shown);
                Assert.Equal((url, ImageCacheSource.Uncached, true), (first.Result.Url, first.Result.CacheSource, first.OnMain));
                Assert.Equal((4, 3), (first.Result.Image.Width, first.Result.Image.Height));
                Assert.IsType<BitmapDrawable>(first.Drawable);
                Assert.Equal(new[] { "yes" }, server.Headers);

                var second = Load(view, url, options);
                // Even a memory hit shows the placeholder first, then a TransitionDrawable because
                // the source matches AnimateTransitionFromCacheSource, and it makes no second
                // request.
                Assert.Same(placeholder, (Bitmap)second.Shown);
                Assert.Equal((ImageCacheSource.Memory, true), (second.Result.CacheSource, second.OnMain));
                Assert.IsType<TransitionDrawable>(second.Drawable);
                Assert.Equal(4, second.Image.Width);
                Assert.Single(server.Headers);
            }
        }

        /// <summary>
        /// Starts a load whose handler nothing but the load holds.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void StartLoad(XImageView view, Uri url, ManualResetEventSlim reported)
        {
            // Only the running load refers to the handler once this method returns; the method is
            // not inlined, so no local in the caller keeps the handler alive.
            view.SetImageFromURL(url, new ImageViewLoadOptions { CompletionHandler = (result) => reported.Set() });
        }

        [Fact]
        public void ImageViewReportsALoadThatOutlivesACollection()
        {
            using (var server = new PngServer())
            {
                var reported = new ManualResetEventSlim();
                StartLoad(new XImageView(activity), new Uri(server.Url + "slow"), reported);
                Assert.True(server.SlowRequested.Wait(5000));

                // The collection runs while the request is held open; the handler must still fire
                // after the gate opens, so the load has to keep itself and its handler alive.
                GC.Collect();
                GC.WaitForPendingFinalizers();
                server.SlowGate.Set();

                Assert.True(reported.Wait(5000));
            }
        }

        [Fact]
        public void ImageViewShowsOnlyItsLatestLoad()
        {
            using (var server = new PngServer())
            {
                var view = new XImageView(activity);
                var slowReported = new ManualResetEventSlim();
                StartLoad(view, new Uri(server.Url + "slow"), slowReported);
                Assert.True(server.SlowRequested.Wait(5000));

                // A newer load on the same view replaces the slow one: the slow handler never
                // runs, and after the main looper is flushed the view still shows the newer
                // drawable.
                var latest = Load(view, new Uri(server.Url + "image.png?" + Guid.NewGuid()), new ImageViewLoadOptions());
                server.SlowGate.Set();

                Assert.False(slowReported.Wait(500));
                RecordingController.FlushMainLooper();
                Assert.Same(latest.Drawable, view.Drawable);
            }
        }

        [Fact]
        public void ImageViewReportsAFailedLoadAndCancelStopsALoad()
        {
            using (var server = new PngServer())
            {
                var view = new XImageView(activity);
                var placeholder = NewBitmap(1, 1);

                // A 404 reports an Error and no Image, and a null URL throws
                // ArgumentNullException.
                var failed = Load(view, new Uri(server.Url + "missing"), new ImageViewLoadOptions());
                Assert.NotNull(failed.Result.Error);
                Assert.Null(failed.Result.Image);
                Assert.Throws<ArgumentNullException>(() => view.SetImageFromURL(null, null));

                var ran = new ManualResetEventSlim();
                view.SetImageFromURL(new Uri(server.Url + "slow"), new ImageViewLoadOptions { PlaceholderImage = placeholder, CompletionHandler = (result) => ran.Set() });
                Assert.True(server.SlowRequested.Wait(5000));
                // The load is cancelled after its request reaches the server, so its handler must
                // never run and the placeholder stays shown.
                view.CancelCurrentImageLoad();
                server.SlowGate.Set();
                Assert.False(ran.Wait(500));
                Assert.Same(placeholder, (Bitmap)view.Image);
            }
        }
    }
}
