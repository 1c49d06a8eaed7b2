/*
 * Loads a custom typeface from an asset folder by matching file names, caches each one it loads,
 * and falls back to the system regular font when none is found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Graphics;

namespace WelbeBex.Xplat.UI.Droid
{
    class NativeFontProvider : INativeFontProvider
    {
		static Dictionary<string, Typeface> cache = new Dictionary<string, Typeface>();

		public Typeface LoadFont (string directory, string familyName, string face, FontSizeValue size)
		{
			// The key is the family with spaces removed plus an optional trimmed face, so "Open
			// Sans" with face "Bold" looks for a file named OpenSans-Bold with any extension. The
			// static cache is keyed only on this string, not on the directory or size.
			var fileSuffix = familyName.Replace(" ", "");
			if (!string.IsNullOrWhiteSpace(face))
				fileSuffix += "-" + face.Trim();

			Typeface typeface;
		    if (!cache.TryGetValue(fileSuffix, out typeface))
		    {
                foreach (var file in Android.App.Application.Context.Assets.List(directory))
                {
                    if (Path.GetFileNameWithoutExtension(file) == fileSuffix)
                    {
                        try
                        {
                            typeface = Typeface.CreateFromAsset(Android.App.Application.Context.Assets, Path.Combine(directory, file));
                        }
                        catch (Exception ex)
                        {
                            var we = ex;
                            if (ex is TargetInvocationException && ex.InnerException != null)
                                we = ex.InnerException;

                            Log.Error($"Couldn't load font asset named {fileSuffix} from the Fonts folder. ", null);
                            // A file that fails to load is skipped and the search goes on with
                            // later files; the first file that loads ends the search.
                            continue;
                        }
                        break;
                    }
                }

                // Failures are not cached, so a font that is not found is searched for again on
                // each call.
                if (typeface != null)
                    cache.Add(fileSuffix, typeface);
                else 
                    return (Typeface)SystemFont.Regular(size);
		    }
            
            return typeface;
		}
    }
}
