/*
 * Implements the canvas on a Bgr32 WriteableBitmap shown through an Image. Initialization builds
 * both objects and clears the bitmap to black. When drawing is enabled, the left mouse button
 * paints single pixels on the image and the right button blanks 4x4 blocks. DrawingRects fills
 * rectangles from the math module onto the same bitmap.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

using Rect = VELRATOR.MathModuleProject.Rect;

namespace VELRATOR.GraphicsModuleProject
{
    public class MyWriteableBitmap : AWriteableBitmap
    {
        protected override void InitializingCanvas(int width, int height, bool drawing = true)
        {
            // At 96 DPI one bitmap pixel equals one device-independent unit, and Bgr32 uses 4
            // bytes per pixel; the erase and draw code rely on both.
            writeableBitmap = new WriteableBitmap(
                    width,
                    height,
                    96,
                    96,
                    PixelFormats.Bgr32,
                    null
                );

            image = new Image();
            // Nearest-neighbour scaling, aliased edges, no stretch and top-left alignment keep
            // each pixel crisp and let GetPosition(image) serve directly as a pixel coordinate.
            RenderOptions.SetBitmapScalingMode(image, BitmapScalingMode.NearestNeighbor);
            RenderOptions.SetEdgeMode(image, EdgeMode.Aliased);
            image.Source = writeableBitmap;
            image.Stretch = Stretch.None;
            image.HorizontalAlignment = HorizontalAlignment.Left;
            image.VerticalAlignment = VerticalAlignment.Top;
            writeableBitmap.Clear(Colors.Black);

            // With drawing false the image is display-only, because no mouse handlers are
            // attached.
            if (drawing)
            {
                image.MouseMove += MouseMove;
                image.MouseLeftButtonDown += MouseLeftButtonDown;
                image.MouseRightButtonDown += MouseRightButtonDown;
            }
        }

        protected override void ErasingPixel(MouseEventArgs e)
        {
            // 64 zero bytes make a 4x4 block at 4 bytes per pixel, which is black in Bgr32; the
            // stride of 16 bytes passed below is one 4-pixel row.
            var color = new byte[64];

            int x = (int)e.GetPosition(image).X;
            int y = (int)e.GetPosition(image).Y;
            // Clip the block at the right and bottom edges, e.g. x = PixelWidth - 2 gives w = 2; a
            // position on or past an edge gives zero or less and returns without writing.
            int w = System.Math.Min(4, writeableBitmap.PixelWidth - x);
            int h = System.Math.Min(4, writeableBitmap.PixelHeight - y);
            if (w <= 0 || h <= 0)
                return;

            var rect = new Int32Rect(x, y, w, h);

            writeableBitmap.WritePixels(rect, color, 4 * 4, 0);
        }

        protected override void DrawingPixel(MouseEventArgs e)
        {
            int x = (int)e.GetPosition(image).X;
            int y = (int)e.GetPosition(image).Y;

            // The back buffer may only be written, and AddDirtyRect called, while the bitmap is
            // locked; Unlock then lets WPF redraw the dirty region.
            writeableBitmap.Lock();

            // Get a pointer to the back buffer.
            long pBackBuffer = (long)writeableBitmap.BackBuffer;

            // Find the address of the pixel to draw.
            pBackBuffer += y * writeableBitmap.BackBufferStride;
            // The pixel address is BackBuffer + y * stride + x * 4, e.g. x = 3, y = 2 with a
            // stride of 400 gives byte offset 812.
            pBackBuffer += x * 4;

            // Compute the pixel's color.
            int color_data = (int)0xFF << 16; // R
            color_data |= 128 << 8; // G
            color_data |= 0xFF; // B

            // Assign the color data to the pixel.
            unsafe
            {
                *((int*)pBackBuffer) = color_data;
            }

            // Specify the area of the bitmap that changed.
            writeableBitmap.AddDirtyRect(new Int32Rect(x, y, 1, 1));
            writeableBitmap.Unlock();
        }

        protected override void DrawingRects(Rect[] rects)
        {
            foreach (var rect in rects)
            {
                writeableBitmap.FillRectangle(
                    (int)rect.P0.X,
                    (int)rect.P0.Y,
                    (int)rect.P1.X,
                    (int)rect.P1.Y,
                    rect.Color
                );
            }
        }

        #region EventHandlers
        protected override void MouseMove(object sender, MouseEventArgs e)
        {
            // The left button takes priority when both buttons are held.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DrawingPixel(e);
            }
            else if (e.RightButton == MouseButtonState.Pressed)
            {
                ErasingPixel(e);
            }
        }

        protected override void MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ErasingPixel(e);
        }

        protected override void MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DrawingPixel(e);
        }

        protected override void MouseWheel(object sender, MouseWheelEventArgs e)
        {
        }
        #endregion EventHandlers
    }
}
