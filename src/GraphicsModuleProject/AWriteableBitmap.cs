/*
 * Defines a template for a drawable bitmap surface shown as a WPF Image. The public
 * InitializeCanvas and DrawRects only forward to protected abstract hooks, so a subclass supplies
 * canvas creation, pixel drawing and erasing, rectangle filling and the mouse handlers.
 * InitializeCanvas must run first, because it fills the image and writeableBitmap fields that the
 * other hooks use.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using VELRATOR.MathModuleProject;

namespace VELRATOR.GraphicsModuleProject
{
    public abstract class AWriteableBitmap: IWritableBitmap
    {
        protected Image image;
        protected WriteableBitmap writeableBitmap;

        public Image Image => image;

        protected abstract void InitializingCanvas(int width, int height, bool drawing = true);
        protected abstract void ErasingPixel(MouseEventArgs e);
        protected abstract void DrawingPixel(MouseEventArgs e);
        protected abstract void DrawingRects(Rect[] rects);
        protected abstract void MouseMove(object sender, MouseEventArgs e);
        protected abstract void MouseWheel(object sender, MouseWheelEventArgs e);
        protected abstract void MouseRightButtonDown(object sender, MouseButtonEventArgs e);
        protected abstract void MouseLeftButtonDown(object sender, MouseButtonEventArgs e);

        public void InitializeCanvas(int width, int height,
            bool drawing = true)
        {
            InitializingCanvas(width, height, drawing);
        }

        public void DrawRects(Rect[] rects)
        {
            DrawingRects(rects);
        }
    }
}
