/*
 * Hosts one drawing canvas in canvasContainer: Init picks the canvas class from a CanvasType, adds
 * it as a child and hooks the container's Loaded and SizeChanged events to it, while the two
 * private handlers stretch the canvas to the container's actual size.
 */
using System.Windows.Controls;
using System.Windows;
using VELRATOR.GraphicsModuleProject.WPF.Controls.CanvasControls.Singles;

namespace CanvasControls
{
    public partial class CanvasControl2 : UserControl
    {
        public Basic2DCanvas2 canvas;

        public CanvasControl2 ()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run before the container loads or resizes, since both private handlers below
        /// dereference canvas.
        /// </summary>
        public void Init(CanvasType type)
        {
            if (type == CanvasType.WithMemory)
            {
                canvas = new CanvasWithSerializaton2();
            }
            else if (type == CanvasType.Editor)
            {
                canvas = new CanvasWithConfigDialog2();
            }

            canvasContainer.Children.Add(canvas);
            // The canvas listens to the container's events, so it reacts to the container's own
            // load and size.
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
