using Prism.Mvvm;
using System.Windows.Media;

namespace VELRATOR
{
    namespace GraphicsModuleProject.Wpf.CanvasControls.Editor
    {
        /// <summary>
        /// Editor state shared by the view model chain: the current operation, which the commands
        /// set and the mouse handlers read, and the canvas visual that hit tests run against.
        /// </summary>
        public class StateViewModel : BindableBase
        {
            private EditorOperation operation;

            /// <summary>
            /// Starts as None.
            /// </summary>
            public EditorOperation Operation { get => operation; set => SetProperty(ref operation, value); }

            /// <summary>
            /// Set by the view to the element the shapes are drawn on.
            /// </summary>
            public Visual Canvas { get; set; }
        }
    }
}
