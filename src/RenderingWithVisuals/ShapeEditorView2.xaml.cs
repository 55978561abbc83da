/*
 * Builds a shape editor screen: it sets up the editor canvas, creates one companion editor dialog
 * tied to that canvas, and connects the two with events in both directions. Dialog changes such as
 * context, function, flags, colour, check boxes, images and the two value controls go to canvas
 * handlers. The canvas sends shape data and group selection back to the dialog, and the menu
 * buttons call canvas actions directly. The dialog is created once in the constructor and shown or
 * closed by the Dialog and Exit handlers.
 */
using VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog;
using System.Windows;
using System.Windows.Controls;
using CanvasControls;
using ValueControls;

namespace RenderingWithVisuals
{
    public partial class ShapeEditorView2 : UserControl
    {


        private EditorDialog2 dialog = null;

        /// <summary>
        /// ctor
        /// </summary>
        public ShapeEditorView2()
        {
            InitializeComponent();
            // Initialises the canvas in editor mode before the dialog is constructed with it.
            EditorCanvas.Init(CanvasType.Editor);

            dialog = new EditorDialog2(EditorCanvas);

            dialog.NotifyCanvasOnContext += this.EditorCanvas.canvas.NotifyCanvasOnContext;

            dialog.NotifyCanvasOnFunction += this.EditorCanvas.canvas.NotifyCanvasOnFunction;

            dialog.NotifyCanvasOnFlag += this.EditorCanvas.canvas.FlagChanged;
            dialog.NotifyCanvasShapeColor += this.EditorCanvas.canvas.NotifyCanvasShapeColor;
            dialog.NotifyCanvasCheckBox += this.EditorCanvas.canvas.CheckBoxChanged;

            dialog.NotifyCanvasImage += this.EditorCanvas.canvas.SetImage;
            dialog.NotifyBackgroundImage += this.EditorCanvas.canvas.SetBackgroundImage;

            // Value control A drives the radius or width of the canvas shape, and B drives its
            // height.
            dialog.ValueControlA.NotifyOnValueChange += this.EditorCanvas.canvas.NotifyCanvasRadiusWidth;
            dialog.ValueControlB.NotifyOnValueChange += this.EditorCanvas.canvas.NotifyCanvasHeight;

            //canvas -> dialog
            this.EditorCanvas.canvas.NotifyOnShapeData += this.dialog.NotifyOnShapeData;


            // The canvas asks for shape data through RequestShapeData, which is answered by the
            // dialog's GrantShapeDataToCanvas; the dialog's GrantShapeData event delivers data to
            // the canvas.
            dialog.GrantShapeData += this.EditorCanvas.canvas.ReciveShapeDataFromDialog;
            this.EditorCanvas.canvas.RequestShapeData += this.dialog.GrantShapeDataToCanvas;

            //group change
            this.EditorCanvas.canvas.GroupSelectionEvent += dialog.GroupSelectionChanged;

            // Menu clicks go straight to canvas handlers without passing through the dialog.
            this.Clear.Click += this.EditorCanvas.canvas.Clear;
            this.Save.Click += this.EditorCanvas.canvas.SaveAllGroups;
            this.Load.Click += this.EditorCanvas.canvas.LoadAllGroups;

            this.Insert.Click += this.EditorCanvas.canvas.MenuInsert;
            this.Select.Click += this.EditorCanvas.canvas.MenuSelect;

            this.AddGroupFromShapes.Click += this.EditorCanvas.canvas.MenuAddGroupFromShapes;
            this.AddGroupFromGroups.Click += this.EditorCanvas.canvas.MenuAddGroupFromGroups;

            this.MoveGroup.Click += this.EditorCanvas.canvas.MenuMoveGroup;
            this.SelectGroup.Click += this.EditorCanvas.canvas.MenuSelectGroup;
            this.DuplicateGroup.Click += this.EditorCanvas.canvas.MenuDuplicateGroup;
            this.SelectGroups.Click += this.EditorCanvas.canvas.MenuSelectGroups;
            this.SaveGroup.Click += this.EditorCanvas.canvas.SaveGroup;
            this.LoadGroups.Click += this.EditorCanvas.canvas.LoadGroups;
            this.GroupsToFront.Click += this.EditorCanvas.canvas.MenuMoveToFront;
            this.ShapeFromGroup.Click += this.EditorCanvas.canvas.CalculateConnections;

            this.dialog.NotifyCanvasOnIndexChange += this.EditorCanvas.canvas.IndexChanged;

            this.InsertPinGrid.Click += this.EditorCanvas.canvas.MenuInsertPinGrid;
            this.PinGridConfig.Click += this.EditorCanvas.canvas.PinGridConfig;
            
        }

        /// <summary>
        /// Closes the dialog created in the constructor.
        /// </summary>
        private void Exit(object sender, RoutedEventArgs e)
        {
            dialog.Close();
        }

        private void Dialog(object sender, RoutedEventArgs e)
        {
            dialog.Show();
        }

       
    }
}
