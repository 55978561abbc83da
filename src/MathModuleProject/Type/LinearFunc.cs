using System.Windows;

namespace VELRATOR.MathModuleProject.Type
{
    /// <summary>
    /// The line y = A * x + B through two points.
    /// </summary>
    public class LinearFunc
    {
        public double A { get; private set; }
        public double B { get; private set; }

        public void DefineByPoints(Point p0, Point p1)
        {
            A = (p1.Y - p0.Y) / (p1.X - p0.X);
            B = p0.Y - A * p0.X;
        }

        public double Y(double x)
        {
            return A * x + B;
        }
    }
}
