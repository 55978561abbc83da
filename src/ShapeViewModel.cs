/*
 * Keeps the editor's shape list and the current selection, and turns pointer events into selection
 * or dragging depending on the editor operation. InitVisuals first draws the background through
 * the base class, then two red squares and the cursor circle, so AddVisual must be assigned before
 * it runs. In select mode, a mouse-up hit-tests the canvas and toggles the hit shape and its
 * outline in the selection. In move mode, pointer changes pass the pointer to every selected
 * shape, and the next mouse-up leaves move mode. After each selection or move, the last selected
 * shape's position is written to SelShapeCord.
 */
using VELRATOR.ModelModuleProject.ShapesModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace VELRATOR
{
    namespace GraphicsModuleProject.Wpf.CanvasControls.Editor
    {
        public class ShapeViewModel : ShapeCursorViewModel
        {
            /// <summary>
            /// Lista przechowujące kształty.
            /// </summary>
            protected List<Shape> Shapes;

            /// <summary>
            /// Koordynaty zaznaczonych kształtów.
            /// </summary>
            private string selShapeCord;

            /// <summary>
            /// Lista przechowujące zaznaczone kształty.
            /// </summary>
            private List<Shape> _SelectedShapes;

            /// <summary>
            /// Komendy kształtów.
            /// </summary>
            private ShapeCommands _ShapeCmds;


            /// <summary>
            /// Konstruktor klasy ShapeViewModel.
            /// </summary>
            public ShapeViewModel()
            {
                // ShapeCommands keeps this reference, and its Select and Move commands set
                // Operation on it, which the mouse handlers below read.
                ShapeCmds = new ShapeCommands(this);
                Shapes = new List<Shape>();
                SelectedShapes = new List<Shape>();
            }


            /// <summary>
            /// Lista przechowujące zaznaczone kształty.
            /// </summary>
            protected List<Shape> SelectedShapes { get => _SelectedShapes; set => _SelectedShapes = value; }

            /// <summary>
            /// Komendy kształtów.
            /// </summary>
            public ShapeCommands ShapeCmds { get => _ShapeCmds; set => _ShapeCmds = value; }

            /// <summary>
            /// Koordynaty zaznaczonych kształtów.
            /// </summary>
            public string SelShapeCord
            {
                get
                {
                    return selShapeCord;
                }
                set
                {
                    SetProperty(ref selShapeCord, value);
                }
            }


            /// <summary>
            /// Metoda odpowiedzialna za dodawanie kształtów do kontekstu wyświetlania.
            /// </summary>
            /// <param name="s">Referencja na kształt</param>
            protected void AddShape(Shape s)
            {
                // The shape goes into Shapes as well as onto the display, because HitTest only
                // recognises visuals of shapes in this list.
                Shapes.Add(s);
                AddVisual(s.GetShape(), -1);
            }


            /// <summary>
            /// Metoda odpowiedzialna za inicjalizację kształtów umieszczonych w oknie edytora.
            /// </summary>
            public override void InitVisuals()
            {
                base.InitVisuals();

                Rectangle r1 = (Rectangle)ShapeFactory.GetShape(ShapeType.Rectangle, Colors.Red, true, 100, 100, 100);
                r1.mc.X = 100;
                r1.mc.Y = 100;
                Rectangle r2 = (Rectangle)ShapeFactory.GetShape(ShapeType.Rectangle, Colors.Red, true, 100, 100, 100);
                r2.mc.X = 200;
                r2.mc.Y = 200;

                AddShape(r1);
                AddShape(r2);

                // The cursor is drawn but not stored in Shapes, so HitTest never selects it.
                AddVisual(ShapeCursor.GetShape(), -1);
            }

            protected override void HandleMoseUp(double x, double y)
            {
                base.HandleMoseUp(x, y);
                if (Operation == EditorOperation.ShapeSelect)
                {
                    System.Windows.Point cord = new System.Windows.Point(x, y);
                    // ShapeInfo runs whether or not a shape was hit, so a miss keeps showing the
                    // last selected shape's position.
                    HitTest(cord);
                    ShapeInfo();
                }
                if (Operation == EditorOperation.ShapeMove)
                {
                    // Leaving move mode here ends a drag: later pointer changes no longer reach
                    // the selection until Move is chosen again.
                    Operation = EditorOperation.None;
                }
            }
            
            /// <summary>
            /// Metoda odpowiedzialna za umieszczenie w statusbar'e koordynaty ostatnio zaznaczonego kształtu
            /// </summary>
            private void ShapeInfo()
            {
                if (SelectedShapes.Count > 0)
                {
                    // For example, a last selected shape at (200, 200) gives the text X:200,
                    // Y:200; with an empty selection the text stays unchanged.
                    SelShapeCord = "X:" + SelectedShapes.Last().mc.X + ", Y:" + SelectedShapes.Last().mc.Y;
                }
            }
            
            protected override void HandleMoseMove(double x, double y)
            {
                base.HandleMoseMove(x, y);
                // Checked on every coordinate change, including each separate X and Y update.
                if (Operation == EditorOperation.ShapeMove)
                {
                    if (SelectedShapes.Count > 0)
                    {
                        foreach (Shape s in SelectedShapes)
                        {
                            s.Move2(x, y);
                        }
                        ShapeInfo();
                    }
                }
            }
            private bool HitTest(System.Windows.Point pt)
            {
                // The topmost visual under the point on Canvas is compared with each shape's own
                // visual.
                HitTestResult hitTestResult = VisualTreeHelper.HitTest(Canvas, pt);
                if (hitTestResult != null)
                {
                    DrawingVisual visual = (DrawingVisual)hitTestResult.VisualHit;
                    if (Shapes.Count > 0)
                    {
                        foreach (Shape s in Shapes)
                        {
                            if (visual == s.shapeVisual)
                            {
                                // Hitting an already selected shape deselects it by removing its
                                // outline and its list entry. Otherwise the shape is appended and
                                // its outline added with argument 1, so the most recent selection
                                // is the one ShapeInfo reports.
                                if (SelectedShapes.Contains(s))
                                {
                                    int index = SelectedShapes.IndexOf(s);
                                    DeleteVisual(SelectedShapes[index].GetContour());
                                    SelectedShapes.RemoveAt(index);
                                }
                                else
                                {
                                    SelectedShapes.Add(s);
                                    AddVisual(s.GetContour(), 1);
                                }
                                // Stops at the first matching shape, so one click toggles at most
                                // one shape.
                                return true;
                            }
                        }
                    }
                }
                // False when nothing lies under the point, or when the hit visual belongs to no
                // shape in Shapes, such as the background or the cursor.
                return false;
            }
        }
    }
}
