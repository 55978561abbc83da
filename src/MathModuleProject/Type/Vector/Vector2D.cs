/*
 * Mutable 2D vector with public X and Y; Sum returns a new vector and leaves both operands
 * unchanged.
 */
namespace VELRATOR.MathModuleProject.Type.Vector
{
    public class Vector2D
    {
       public double X;
       public double Y;

        public Vector2D(double x,double y)
        {
            X = x;
            Y = y;
           
        }
        public Vector2D Sum(Vector2D v)
        {
            return new Vector2D(X+v.X, Y+v.Y);
        }
    }
}
