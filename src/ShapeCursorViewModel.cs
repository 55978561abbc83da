using VELRATOR.ModelModuleProject.ShapesModel;

namespace VELRATOR
{
    namespace GraphicsModuleProject.Wpf.CanvasControls.Editor
    {
        /// <summary>
        /// Adds an outline circle that follows every coordinate change.
        /// </summary>
        public class ShapeCursorViewModel : MouseUpViewModel
        {
            /// <summary>
            /// Kursor do zarządzania kształtami.
            /// </summary>
            protected Shape ShapeCursor;


            /// <summary>
            /// Konstruktor klasy ShapeCursorViewModel.
            /// </summary>
            public ShapeCursorViewModel()
            {
                // A black, unfilled circle with radius 20; it is drawn only after
                // ShapeViewModel.InitVisuals adds it.
                ShapeCursor = new Circle { color = System.Windows.Media.Colors.Black, filled = false, Radius = 20 };
            }


            /// <summary>
            /// Metoda odpowiedzialna za obsługę ruchu myszką w stanie edytora.
            /// </summary>
            protected override void HandleMoseMove(double x, double y)
            {
                base.HandleMoseMove(x, y);
                // The cursor moves on every coordinate update, whatever the current editor
                // operation.
                ShapeCursor.Move2(x, y);
            }

            /// <summary>
            /// Metoda odpowiedzialna za obsługę zwalniania buttona myszki w stanie edytora.
            /// </summary>
            protected override void HandleMoseUp(double x, double y)
            {
                base.HandleMoseUp(x, y);
            }
        }
    }
}
