/*
 * Builds the physics pipeline over InitialDataSingleton and runs one step per RunPhysics call.
 * Registration order sets the run order: Euler, then Friction on each circle, then circle pairs,
 * then circles against polygons.
 */
using PhysicsNamespace;
using Shapes;

namespace PhysicsNamespace
{
    public class Physics
    {
        private CirclePhysics _circlePhysics;
        
        /// <summary>
        /// Public so that callers can attach the white-ball handler to the same instance the
        /// pipeline uses.
        /// </summary>
        public CirclesCollison2 ballCollisions = new CirclesCollison2();

        public Physics(InitialDataSingleton data)
        {
            _circlePhysics = new CirclePhysics(data);
            
            _circlePhysics.AddUnaryPhysicsStrategy(new Euler());
            _circlePhysics.AddUnaryPhysicsStrategy(new Friction());



            _circlePhysics.AddBinaryPhysicsStrategy(ballCollisions);
            _circlePhysics.AddBinaryPhysicsStrategy(new CirclesPolygonCollison());
        }
        
        public void RunPhysics(double ms)
        {
            _circlePhysics.DoCirclePhysics(ms);
        }
    }
}
