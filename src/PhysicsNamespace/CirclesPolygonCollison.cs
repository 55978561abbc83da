using System;
using System.Windows.Media.Media3D;
using Shapes;
using VELRATOR.ModelModuleProject.ShapesModel;

namespace PhysicsNamespace
{
    /// <summary>
    /// Bounces a ball off a cushion (a Physic line): when the ball overlaps the segment and moves
    /// towards it, the velocity component along the segment's normal is reversed.
    /// </summary>
    class CirclesPolygonCollison : BinaryCirclePhysicsStrategy
    {
        public override void CirclePhysis(Shape item1, Shape item2, double dt, InitialDataSingleton data)
        {
            Circle circle = (Circle)item1;
            Line line = (Line)item2;
            Vector3D segment = line.P2 - line.mc;
            // The point of the segment nearest the centre, as a fraction 0..1 of its length.
            double t = segment.LengthSquared == 0 ? 0
                : Math.Max(0, Math.Min(1, Vector3D.DotProduct(circle.mc - line.mc, segment) / segment.LengthSquared));
            Vector3D normal = circle.mc - (line.mc + t * segment);
            double distance = normal.Length;
            if (distance > 0 && distance < circle.Radius)
            {
                normal /= distance;
                double towards = Vector3D.DotProduct(circle.v, normal);
                if (towards < 0)
                    circle.v -= 2 * towards * normal;
            }
        }
    }
}
