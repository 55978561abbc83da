using Prism.Commands;
using System.Windows.Input;

namespace VELRATOR
{
    namespace GraphicsModuleProject.Wpf.CanvasControls.Editor
    {
        /// <summary>
        /// Adapts the mouse-up event to the HandleMoseUp hook and uses the stored coordinates
        /// rather than the event arguments.
        /// </summary>
        public class MouseUpViewModel : MouseCordViewModel
        {
            /// <summary>
            /// Komenda zwalniania buttona myszki w oknie edytora.
            /// </summary>
            private ICommand _MouseUpCmd;

            /// <summary>
            /// Konstruktor klasy MouseUpViewModel.
            /// </summary>
            public MouseUpViewModel()
            {
                // A Prism DelegateCommand typed to MouseButtonEventArgs, so the binding must pass
                // the event arguments as the command parameter.
                MouseUpCmd = new DelegateCommand<MouseButtonEventArgs>(MouseUp, CanMouseUp);
            }


            /// <summary>
            /// Komenda zwalniania buttona myszki w oknie edytora.
            /// </summary>
            public ICommand MouseUpCmd { get => _MouseUpCmd; set => _MouseUpCmd = value; }

            
            /// <summary>
            /// Metoda odpowiedzialna za przechwycenie komunikatu Mouse-Up i przypisania jej koordynatów.
            /// </summary>
            private void MouseUp(MouseButtonEventArgs e) => HandleMoseUp(CordX, CordY);

            /// <summary>
            /// Metoda odpowiedzialna za sprawdzenie Mouse-Up.
            /// </summary>
            private bool CanMouseUp(MouseButtonEventArgs e) => true;


            /// <summary>
            /// Receives the last CordX and CordY, so the hit position depends on the mouse-move
            /// binding having updated them.
            /// </summary>
            protected virtual void HandleMoseUp(double x, double y)
            {
            }
        }
    }
}
