/*
 * Value structs for canvas groups: Point0 pairs an Index with two WPF Points, and Grid holds Rows,
 * Cols and a Pause Point. Fields are public and mutable, and assignment copies the whole struct.
 */
using System.Windows;

namespace VELRATOR.GraphicsModuleProject.Wpf.CanvasControls.Groups
{
    public struct Point0
    {
        public int Index;
        public Point P0; //aktualna pozycja
        public Point P; //pozycja docelowa
    }

    public struct Grid
    {
        public int Rows;
        public int Cols;

        public Point Pause;
    }
}
