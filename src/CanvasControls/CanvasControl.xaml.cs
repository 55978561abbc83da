using System.Windows;
using System.Windows.Controls;

namespace CanvasControls
{
    /// <summary>
    /// Hosts one Basic2DCanvas (the single-list canvases of the pool game and the first shape
    /// editor) and keeps it the size of its container, as CanvasControl2 does for Basic2DCanvas2.
    /// </summary>
    public partial class CanvasControl : UserControl
    {
        public Basic2DCanvas canvas;

        public CanvasControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// WithMemory gives a canvas that saves and loads its shapes, Editor one driven by the
        /// editor dialog. Must run before the container loads.
        /// </summary>
        public void Init(CanvasType type)
        {
            if (type == CanvasType.WithMemory)
            {
                canvas = new CanvasWithSerializaton();
            }
            else if (type == CanvasType.Editor)
            {
                canvas = new CanvasWithConfigDialog();
            }

            canvasContainer.Children.Add(canvas);
            canvasContainer.Loaded += canvas.CanvasLoaded;
            canvasContainer.SizeChanged += canvas.CanvasSizeChanged;
        }

        private void canvasContainerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            canvas.Width = canvasContainer.ActualWidth;
            canvas.Height = canvasContainer.ActualHeight;
        }

        private void canvasContainerLoaded(object sender, RoutedEventArgs e)
        {
            canvas.Width = canvasContainer.ActualWidth;
            canvas.Height = canvasContainer.ActualHeight;
        }
    }
}
