// Stand-in for WriteableBitmapEx (not served here): only the members this project calls.
// Written for this project from what its callers need; not the library's own source.
namespace System.Windows.Media.Imaging
{
    /// <summary>
    /// Filling a WriteableBitmap with one colour, whole or in part. Pixels are 32-bit
    /// (Bgr32/Pbgra32): the colour is stored as premultiplied ARGB.
    /// </summary>
    public static class WriteableBitmapExtensions
    {
        public static void Clear(this WriteableBitmap bmp, Color color)
        {
            bmp.FillRectangle(0, 0, bmp.PixelWidth, bmp.PixelHeight, color);
        }

        /// <summary>
        /// Fills from the corner (x1, y1) up to, not including, (x2, y2); the part outside the
        /// bitmap is left out.
        /// </summary>
        public static void FillRectangle(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, Color color)
        {
            x1 = Math.Max(x1, 0);
            y1 = Math.Max(y1, 0);
            x2 = Math.Min(x2, bmp.PixelWidth);
            y2 = Math.Min(y2, bmp.PixelHeight);
            int w = x2 - x1, h = y2 - y1;
            if (w <= 0 || h <= 0)
                return;
            int a = color.A;
            int pixel = (a << 24) | (color.R * a / 255 << 16) | (color.G * a / 255 << 8) | (color.B * a / 255);
            int[] pixels = new int[w * h];
            for (int i = 0; i < pixels.Length; i++)
                pixels[i] = pixel;
            bmp.WritePixels(new Int32Rect(x1, y1, w, h), pixels, w * 4, 0);
        }
    }
}
