/*
 * Stores the last pointer coordinates in two bound properties. Whenever either value actually
 * changes, it passes the current pair to an overridable hook, so derived view models can react to
 * pointer movement.
 */
using System;

namespace VELRATOR
{
    namespace GraphicsModuleProject.Wpf.CanvasControls.Editor
    {
        public class MouseCordViewModel : BackgroundViewModel
        {
            /// <summary>
            /// Koordynaty ruchu myszką.
            /// </summary>
            private double cordX;
            private double cordY;


            /// <summary>
            /// Koordynaty ruchu myszką.
            /// </summary>
            public double CordX
            {
                get
                {
                    return cordX;
                }
                set
                {
                    // Setting the same value again, for example X from 10 to 10, returns early and
                    // leaves the hook uncalled.
                    if (value.Equals(cordX)) return;
                    SetProperty(ref cordX, value);
                    // A change to X calls the hook with the new X and the previous Y, so separate
                    // X and Y updates call it twice.
                    HandleMoseMove(cordX, cordY);
                }
            }
            /// <summary>
            /// Koordynaty ruchu myszką.
            /// </summary>
            public double CordY
            {
                get
                {
                    return cordY;
                }
                set
                {
                    if (value.Equals(cordY)) return;
                    SetProperty(ref cordY, value);
                    HandleMoseMove(cordX, cordY);
                }
            }


            /// <summary>
            /// Empty here; derived classes override it to act on every coordinate change.
            /// </summary>
            protected virtual void HandleMoseMove(double x, double y)
            {
            }
        }
    }
}
