/*
 * Runs one simulation step over the shared InitialDataSingleton. Every unary strategy is applied
 * to every circle, then each binary strategy is applied to the pairs it handles. Strategies run in
 * the order they were registered, and each one finishes all shapes before the next starts, so
 * later strategies see the results of earlier ones.
 */
using Shapes;
using System.Collections.Generic;
using System.Timers;

namespace PhysicsNamespace
{
    internal class CirclePhysics
    {
        private InitialDataSingleton _data;
        private List<UnaryCirclePhysicsStrategy> _Ulist = new List<UnaryCirclePhysicsStrategy>();
        private List<BinaryCirclePhysicsStrategy> _Blist = new List<BinaryCirclePhysicsStrategy>();
        public CirclePhysics(InitialDataSingleton data)
        {
            _data = data;
        }

        public void AddUnaryPhysicsStrategy(UnaryCirclePhysicsStrategy strategy)
        {
            _Ulist.Add(strategy);
        }

        public void AddBinaryPhysicsStrategy(BinaryCirclePhysicsStrategy strategy)
        {
            _Blist.Add(strategy);
        }

        public void DoCirclePhysics(double ms)
        {
            foreach (UnaryCirclePhysicsStrategy circleStrategy in _Ulist)
            {
                foreach (VELRATOR.ModelModuleProject.ShapesModel.Shape circle in _data.circles)
                {
                    circleStrategy.CirclePhysis(circle, ms, _data);
                }
            }
            foreach (BinaryCirclePhysicsStrategy circleStrategy in _Blist)
            {
                
                    // Binary strategies are dispatched by concrete type; one that is neither
                    // CirclesCollison2 nor CirclesPolygonCollison is registered but never called.
                    if(circleStrategy is CirclesCollison2)
                    {
                        foreach (VELRATOR.ModelModuleProject.ShapesModel.Shape Circle1 in _data.circles)
                        {
                            foreach (VELRATOR.ModelModuleProject.ShapesModel.Shape Circle2 in _data.circles)
                            {
                                // Ordered pairs are visited, so each distinct pair is passed
                                // twice, as (A, B) and as (B, A); a circle is skipped only when
                                // paired with itself by reference.
                                if (Circle1 != Circle2)
                                    circleStrategy.CirclePhysis(Circle1, Circle2, ms, _data);
                            }
                        }
                    }
                    if(circleStrategy is CirclesPolygonCollison)
                    {
                        foreach (VELRATOR.ModelModuleProject.ShapesModel.Shape circle in _data.circles)
                        {
                            foreach (VELRATOR.ModelModuleProject.ShapesModel.Shape polygon in _data.polygons)
                            {
                                circleStrategy.CirclePhysis(circle, polygon, ms, _data);
                            }
                        }
                        // Called once, after every circle-polygon pair of this step, to mark
                        // VectorAnalitics complete for adding.
                        _data.VectorAnalitics.CompleteAdding();
                    }
            }
        }
    }
}
