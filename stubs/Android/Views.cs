// Stand-in for Mono.Android's Android.Views, Android.Widget, Android.Graphics and
// Android.Graphics.Drawables: the views the app's renderers and effects name and the bitmaps and
// colour filters they use. Nothing draws here: views do nothing but keep their text and image.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Views
{
    /// <summary>
    /// Only Bitmap holds data: CreateBitmap copies width×height colours row by row (Rgb565 keeps
    /// the top 5, 6 and 5 bits of red, green and blue, with full alpha), and GetPixels copies rows
    /// back out at an offset and stride.
    /// </summary>
    public enum LayerType
    {
        Software = 1,
    }

    public enum TextAlignment
    {
        Center = 4,
        ViewStart = 5,
    }

    public class View
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        /// <summary>
        /// Width is fixed at 0 in this stub, unlike Android, which gives the view's laid-out width.
        /// </summary>
        public int Width => 0;

        public float Alpha { get; set; } = 1f;

        public TextAlignment TextAlignment { get; set; }

        public void SetLayerType(LayerType layerType, Paint paint)
        {
        }

        public void Invalidate()
        {
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context)
        {
        }
    }

    public class LayoutInflater
    {
        /// <summary>No layout is inflated here.</summary>
        public View Inflate(int resource, ViewGroup root) => null;
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public string Text { get; set; }

        /// <summary>
        /// This stub ignores the colour, while Android sets the text colour.
        /// </summary>
        public void SetTextColor(Color color)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        public Drawable Drawable { get; private set; }

        public void SetImageBitmap(Bitmap bm)
        {
            Drawable = new BitmapDrawable(bm);
        }
    }

    public class SeekBar : View
    {
        public SeekBar(Context context) : base(context)
        {
        }

        public Drawable ProgressDrawable { get; } = new Drawable();

        public Drawable Thumb { get; } = new Drawable();
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a)
        {
            Argb = a << 24 | r << 16 | g << 8 | b;
        }

        public int Argb { get; }
    }

    public class Paint
    {
    }

    public class ColorFilter
    {
    }

    public class PorterDuff
    {
        public sealed class Mode
        {
            public static readonly Mode SrcIn = new Mode();

            private Mode()
            {
            }
        }
    }

    public class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode)
        {
        }
    }

    /// <summary>Pixels as ARGB ints, row by row.</summary>
    public sealed class Bitmap
    {
        private readonly int[] pixels;

        private Bitmap(int[] pixels, int width, int height)
        {
            this.pixels = pixels;
            Width = width;
            Height = height;
        }

        public int Width { get; }

        public int Height { get; }

        public static Bitmap CreateBitmap(int[] colors, int width, int height, Config config)
        {
            int[] pixels = new int[width * height];
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = config == Config.Rgb565 ? unchecked((int)0xFF000000) | (colors[i] & 0xF8FCF8) : colors[i];
            return new Bitmap(pixels, width, height);
        }

        public void GetPixels(int[] pixels, int offset, int stride, int x, int y, int width, int height)
        {
            for (int row = 0; row < height; row++)
                System.Array.Copy(this.pixels, (y + row) * Width + x, pixels, offset + row * stride, width);
        }

        public sealed class Config
        {
            public static readonly Config Rgb565 = new Config();

            private Config()
            {
            }
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        public void SetColorFilter(ColorFilter colorFilter)
        {
        }
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }
}
