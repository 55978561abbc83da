/*
 * Hosts a shape editor. The constructor prepares the editor canvas and creates one settings dialog
 * tied to it. It then routes the dialog's notifications, its two value controls and the Clear,
 * Save, Load, Insert and Select buttons directly to handlers on the canvas's inner canvas object.
 */
namespace RenderingWithVisuals {
    
    /// <summary>
    /// ShapeEditorView
    /// </summary>
    public partial class ShapeEditorView : System.Windows.Controls.UserControl {
        
        /// <summary>
        /// Created once in the constructor and reused by Exit and Dialog, so both act on the same
        /// window.
        /// </summary>
        private EditorDialog2 dialog = null;

        public ShapeEditorView() {
            // Must run first, because it creates the named elements (EditorCanvas, Clear, Save and
            // others) that every later line uses.
            InitializeComponent();
            EditorCanvas.Init(CanvasControls.CanvasType.Editor);
            dialog = new EditorDialog2(EditorCanvas);
            dialog.NotifyCanvasOnFlag += new System.EventHandler<System.EventArgs>(EditorCanvas.canvas.FlagChanged);
            dialog.NotifyCanvasOnContext += new System.EventHandler<System.EventArgs>(EditorCanvas.canvas.NotifyCanvasOnContext);
            dialog.NotifyCanvasShapeColor += new System.EventHandler<System.EventArgs>(EditorCanvas.canvas.NotifyCanvasShapeColor);
            dialog.NotifyCanvasCheckBox += new System.EventHandler<System.EventArgs>(EditorCanvas.canvas.CheckBoxChanged);
            dialog.NotifyCanvasImage += new System.EventHandler<CanvasControls.ImageEventArgs>(EditorCanvas.canvas.SetImage);
            dialog.NotifyBackgroundImage += new System.EventHandler<CanvasControls.ImageEventArgs>(EditorCanvas.canvas.SetBackgroundImage);
            // Control A feeds radius/width and control B feeds height, so swapping these
            // subscriptions swaps which dimension each control edits.
            dialog.ValueControlA.NotifyOnValueChange += new System.EventHandler<ValueControls.ValueChangeArgs>(EditorCanvas.canvas.NotifyCanvasRadiusWidth);
            dialog.ValueControlB.NotifyOnValueChange += new System.EventHandler<ValueControls.ValueChangeArgs>(EditorCanvas.canvas.NotifyCanvasHeight);
            // A relative file name.
            EditorCanvas.canvas.ShapesPath = "EditorShapes.xml";
            Clear.Click += new System.Windows.RoutedEventHandler(EditorCanvas.canvas.Clear);
            Save.Click += new System.Windows.RoutedEventHandler(EditorCanvas.canvas.Save);
            Load.Click += new System.Windows.RoutedEventHandler(EditorCanvas.canvas.Load);
            Insert.Click += new System.Windows.RoutedEventHandler(EditorCanvas.canvas.MenuInsert);
            Select.Click += new System.Windows.RoutedEventHandler(EditorCanvas.canvas.MenuSelect);
        }

        private void Exit(object sender, System.Windows.RoutedEventArgs e) {
            // Closes the shared dialog instance that the Dialog handler shows.
            dialog.Close();
        }

        private void Dialog(object sender, System.Windows.RoutedEventArgs e) {
            dialog.Show();
        }
    }
}
