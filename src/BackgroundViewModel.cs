using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.ShapesModel;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace VELRATOR
{
    namespace GraphicsModuleProject.Wpf.CanvasControls.Editor
    {
        /// <summary>
        /// Root of the editor view model chain: each subclass in turn adds mouse coordinates,
        /// mouse-up handling, the cursor shape and the shape list.
        /// </summary>
        public class BackgroundViewModel : StateViewModel
        {
            /// <summary>
            /// Klasa odpowiedzialna za rysowanie tła w edytorze.
            /// </summary>
            protected Rectangle Background;

            /// <summary>
            /// Szerokość tła.
            /// </summary>
            public double width;

            /// <summary>
            /// Wysokość tła.
            /// </summary>
            public double height;


            /// <summary>
            /// Obsługiwana komenda dla opuszczania programu.
            /// </summary>
            private ICommand _ExitCmd;

            /// <summary>
            /// Akcja dodawania wierzchołków do kontekstu wyświetlania.
            /// </summary>
            private Action<Visual, int> _AddVisual;

            /// <summary>
            /// Akcja usuwania wierzchołków z kontekstu wyświetlania.
            /// </summary>
            private Action<Visual> _DeleteVisual;

            /// <summary>
            /// Konstruktor klasy BackgroundViewModel.
            /// </summary>
            public BackgroundViewModel()
            {
                // Exiting is always allowed, because CanExit returns true unconditionally.
                ExitCmd = new RelayCommand(Exit, CanExit);
                // Created with a placeholder size; InitVisuals overwrites Width and Height from
                // the width and height fields.
                Background = (Rectangle)ShapeFactory.GetShape(ShapeType.Rectangle, Colors.White, true, 100, 100, 100);
            }

            /// <summary>
            /// Obsługiwana komenda dla opuszczania programu.
            /// </summary>
            public ICommand ExitCmd { get => _ExitCmd; set => _ExitCmd = value; }

            /// <summary>
            /// Akcja dodawania wierzchołków do kontekstu wyświetlania.
            /// </summary>
            public Action<Visual, int> AddVisual { get => _AddVisual; set => _AddVisual = value; }

            /// <summary>
            /// Akcja usuwania wierzchołków z kontekstu wyświetlania.
            /// </summary>
            public Action<Visual> DeleteVisual { get => _DeleteVisual; set => _DeleteVisual = value; }


            /// <summary>
            /// Metoda rysująca tło.
            /// </summary>
            public virtual void InitVisuals()
            {
                // The width and height fields must be set before this call, otherwise the
                // background keeps its size of 0 (the double default).
                Background.Size.Width = width;
                Background.Size.Height = height;
                // AddVisual must be assigned by the view before InitVisuals runs; if it is null,
                // this line throws.
                AddVisual(Background.GetShape(), -1);
            }


            /// <summary>
            /// Metoda odpowiedzialna za zamknięcie programu.
            /// </summary>
            private void Exit() => Application.Current.Shutdown();

            /// <summary>
            /// Metoda odpowiedzialna za sprawdzenie możliwości zamknięcia programu.
            /// </summary>
            private bool CanExit() => true;
        }
    }
}
