/*
 * Blurs a Xamarin.Forms Image while it loads, as an Android platform effect exported under the
 * name BlurrEffect. The effect does nothing on attach or detach and reacts only to changes of the
 * element's IsLoading property. While loading, the bitmap in the ImageView is swapped for a
 * blurred copy from GetBlurredBitmap and dimmed. Once loading ends, full opacity is restored.
 * Errors go to ExceptionHandler, and the base handler runs either way.
 */
using System;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportEffect(typeof(MiveLio.Droid.BlurrEffect), "BlurrEffect")]

namespace MiveLio.Droid
{
    public class BlurrEffect: PlatformEffect
    {
        protected override void OnAttached()
        {
        }

        protected override void OnDetached()
        {
            
        }

        protected override void OnElementPropertyChanged(System.ComponentModel.PropertyChangedEventArgs args)
        {
            try
            {
                // The image shown is blurred when loading starts; when it ends, the loaded image
                // is shown as it is.
                if (args.PropertyName == "IsLoading")
                {
                    if (this.Control is ImageView)
                    {
                        var imageView = this.Control as ImageView;

                        // When loading has ended only the opacity is restored; no bitmap is set
                        // here.
                        if (Element is Xamarin.Forms.Image image && !image.IsLoading)
                            imageView.Alpha = 1f;
                        else if (imageView.Drawable is BitmapDrawable)
                        {
                            var drawable = (BitmapDrawable)imageView.Drawable;

                            if (drawable.Bitmap != null)
                            {
                                // Radius 30 averages each pixel over a 61 by 61 box, and the
                                // result is shown at 42% opacity.
                                Bitmap bp = GetBlurredBitmap(drawable.Bitmap, 30);

                                imageView.SetImageBitmap(bp);
                                imageView.Alpha = 0.42f;
                            }
                        }
                    }
                }

            }
            catch(Exception e)
            {
                ExceptionHandler.Handle(e);
            }

            base.OnElementPropertyChanged(args);
        }


        /// <summary>
        /// Box blur done as two running-sum passes: first along each row into the r, g and b
        /// arrays, then down each column back into srcPixels, so the work per pixel doesn't grow
        /// with radius. Any exception, including the one thrown for a radius below 1, makes it
        /// return the original bitmap unchanged.
        /// </summary>
        private Bitmap GetBlurredBitmap(Bitmap original,int radius)
        {
            try
            {
                if (radius < 1)
                {
                    throw new ArgumentOutOfRangeException("radius", "Radius must be > =1.");
                }

                // Get the width and height of the source bitmap.
                int w = original.Width;
                int h = original.Height;

                // Calculate the number of pixels and
                // create the color array.
                int wm = w - 1;
                int hm = h - 1;
                int wh = w * h;

                int div = radius + radius + 1;

                int[] r = new int[wh];
                int[] g = new int[wh];
                int[] b = new int[wh];
                int rsum, gsum, bsum, x, yy, i, p;
                int[] vmin = new int[System.Math.Max(w, h)];
                int[] vmax = new int[System.Math.Max(w, h)];

                // Create the divide lookup table.
                int[] divideLookupTable = new int[256 * div];
                // A channel sum over div pixels is at most 255 * div, so 256 * div entries cover
                // every sum, and entry i holds i / div, which turns each average into one lookup;
                // radius 30 gives div 61 and 15616 entries.
                for (i = 0; i < 256 * div; i++)
                {
                    divideLookupTable[i] = i / div;
                }

                // Get the source pixels.
                int[] srcPixels = new int[wh];
                original.GetPixels(srcPixels, 0, w, 0, 0, w, h);

                // Process the pixels vertically.
                int yi = 0;
                int pixelIndex=0;
                for (yy = 0; yy < h; yy++)
                {
                    rsum = 0;
                    gsum = 0;
                    bsum = 0;
                    // Starts the window for x = 0 with its edges clamped. For radius 30, pixel 0
                    // counts 31 times (i from -30 to 0), plus pixels 1 to 30, for 61 values in
                    // all.
                    for (i = -radius; i <= radius; i++)
                    {
                        p = srcPixels[pixelIndex + System.Math.Min(wm, System.Math.Max(i, 0))];
                        rsum += (p & 0xff0000) >> 16;
                        gsum += (p & 0x00ff00) >> 8;
                        bsum += p & 0x0000ff;
                    }

                    for (x = 0; x < w; x++)
                    {
                        r[pixelIndex] = divideLookupTable[rsum];
                        g[pixelIndex] = divideLookupTable[gsum];
                        b[pixelIndex] = divideLookupTable[bsum];

                        if (yy == 0)
                        {
                            vmin[x] = System.Math.Min(x + radius + 1, wm);
                            vmax[x] = System.Math.Max(x - radius, 0);
                        }

                        // Slides the window one step right: the pixel entering at x + radius + 1
                        // is added and the one at x - radius is taken away, both clamped to the
                        // row. For radius 30 at x = 0, pixel 31 comes in and pixel 0 goes out.
                        int p1 = srcPixels[yi + vmin[x]];
                        int p2 = srcPixels[yi + vmax[x]];

                        rsum += ((p1 & 0xff0000) - (p2 & 0xff0000)) >> 16;
                        gsum += ((p1 & 0x00ff00) - (p2 & 0x00ff00)) >> 8;
                        bsum += (p1 & 0x0000ff) - (p2 & 0x0000ff);
                        pixelIndex++;
                    }

                    yi += w;
                }

                // Process the pixels horizontally.
                for (x = 0; x < w; x++)
                {
                    bsum = 0;
                    gsum = 0;
                    rsum = 0;
                    // The column pass starts its window the same way; yp steps by whole rows of w,
                    // so rows above the top clamp to row 0.
                    int yp = -radius * w;
                    for (i = -radius; i <= radius; i++)
                    {
                        pixelIndex = System.Math.Max(0, yp) + x;
                        rsum += r[pixelIndex];
                        gsum += g[pixelIndex];
                        bsum += b[pixelIndex];
                        yp += w;
                    }
                    pixelIndex = x;

                    for (yy = 0; yy < h; yy++)
                    {
                        // Writes the averaged column value back as an opaque pixel, dropping the
                        // source alpha.
                        srcPixels[pixelIndex] = (unchecked((int)0xff000000) | (divideLookupTable[rsum] << 16) | (divideLookupTable[gsum] << 8) | divideLookupTable[bsum]);
                        if (x == 0)
                        {
                            // vmin and vmax are reused here to hold row offsets already multiplied
                            // by w, filled on the first column; the row pass is finished, so its
                            // values are no longer needed.
                            vmin[yy] = System.Math.Min(yy + radius + 1, hm) * w;
                            vmax[yy] = System.Math.Max(yy - radius, 0) * w;
                        }

                        int a1 = x + vmin[yy];
                        int a2 = x + vmax[yy];

                        rsum += r[a1] - r[a2];
                        gsum += g[a1] - g[a2];
                        bsum += b[a1] - b[a2];

                        pixelIndex += w;
                    }
                }
                return Bitmap.CreateBitmap(srcPixels, w, h, Bitmap.Config.Rgb565);
            }
            catch(Exception)
            {
                return original;
            }

            
        }


        
    }
}
