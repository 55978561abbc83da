/*
 * Resolves overlapping circles as an elastic collision. When the centres are closer than the sum
 * of the radii, MoveBackToCollisionPoint places both balls at contact and returns the frame time
 * left. Each velocity is then split into a part along the centre line and a part across it, the
 * along-line parts are exchanged by the one-dimensional elastic formula, and both balls move for
 * the remaining time. A handler set through SetWhiteBallHandler receives the other ball's flag
 * when a ball flagged white takes part.
 */
using VELRATOR.ModelModuleProject.ShapesModel;
using Shapes;
using System;
using System.Windows.Media.Media3D;

namespace PhysicsNamespace
{
    public class CirclesCollison2 : BinaryCirclePhysicsStrategy
    {
        public delegate void FirstWhiteCollision(string BallFlag);

        private FirstWhiteCollision myHandler;
        public event FirstWhiteCollision FirstWhiteHit;

        public void SetWhiteBallHandler(FirstWhiteCollision myHandler)
        {
            this.myHandler = myHandler;
            FirstWhiteHit += this.myHandler;
        }

        public override void CirclePhysis(Shape Cir1, Shape Cir2, double dt, InitialDataSingleton data)
        {
            Circle ball1 = (Circle)Cir1;
            Circle ball2 = (Circle)Cir2;
            Vector3D position1 = ball1.mc;
            Vector3D position2 = ball2.mc;
            Vector3D delta = position1 - position2;
            double currDistance = delta.Length;
            double collisionDistance = ball1.Radius + ball2.Radius;
            if (currDistance < collisionDistance)//nastąpiła kolizja
            {
                double deltaTDuringStep = MoveBackToCollisionPoint(dt, ball1, ball2, currDistance, collisionDistance);
                Vector3D backwardsCollisionDirection = delta;
                backwardsCollisionDirection.Normalize();
                Vector3D clockWiseNormal = new Vector3D(-backwardsCollisionDirection.Y, backwardsCollisionDirection.X, 0);

                double axNextNXComp = Vector3D.DotProduct(backwardsCollisionDirection, ball1.v);
                double axNextNYComp = Vector3D.DotProduct(clockWiseNormal, ball1.v);

                double bxNextNXComp = Vector3D.DotProduct(backwardsCollisionDirection, ball2.v);
                double bxNextNYComp = Vector3D.DotProduct(clockWiseNormal, ball2.v);


                // This is the 1-D elastic result along the centre line, and the perpendicular
                // parts are kept. Example: m1 = m2 = 1, a = 3, b = -1 gives a' = (0 + 2*(-1))/2 =
                // -1 and b' = 3, so equal masses swap their components.
                double axNewNXComp = (axNextNXComp * (ball1.mass - ball2.mass) + 2 * ball2.mass * bxNextNXComp) / (ball2.mass + ball1.mass);
                double bxNewNXComp = (bxNextNXComp * (ball2.mass - ball1.mass) + 2 * ball1.mass * axNextNXComp) / (ball2.mass + ball1.mass);

                Vector3D axNewN = axNewNXComp * backwardsCollisionDirection;
                Vector3D bxNewN = bxNewNXComp * backwardsCollisionDirection;

                Vector3D axNewS = axNextNYComp * clockWiseNormal;
                Vector3D bxNewS = bxNextNYComp * clockWiseNormal;
                ball1.v = axNewN + axNewS;
                ball2.v = bxNewN + bxNewS;

                // Spends the time left after contact moving each ball with its new velocity.
                ball1.mc = ball1.mc + ball1.v * deltaTDuringStep;
                ball2.mc = ball2.mc + ball2.v * deltaTDuringStep;
                if (FirstWhiteHit != null)
                {
                    if(ball1.flag == "white") FirstWhiteHit(ball2.flag);
                    else if(ball2.flag == "white") FirstWhiteHit(ball1.flag);
                    // myHandler is detached after the first overlapping pair processed while the
                    // event has subscribers, whether or not a white ball was in that pair.
                    FirstWhiteHit -= myHandler;
                }
            }
        }

        /// <summary>
        /// Steps each ball back by v * frameDuration to its start-of-frame position, then
        /// interpolates linearly to where the centre distance equals collisionDistance. It returns
        /// the part of the frame left after contact and changes only X and Y. Example: duration 1,
        /// start distance 30, end 10, contact 20 gives final -20, target -10 and fraction 0.5, so
        /// both balls sit halfway and 0.5 is returned. If the distance did not change, the balls
        /// stay at their end positions and 0 is returned.
        /// </summary>
        private static double MoveBackToCollisionPoint(
            double frameDuration,
            Shape object1,
            Shape object2,
            double distanceAtFrameEnd,
            double collisionDistance)
        {
            Vector3D worldLoc1 = object1.mc;
            Vector3D worldLoc2 = object2.mc;
            double x1 = worldLoc1.X - object1.v.X * frameDuration;
            double y1 = worldLoc1.Y - object1.v.Y * frameDuration;
            Vector3D middle1 = new Vector3D(x1, y1, 0);
            double x2 = worldLoc2.X - object2.v.X * frameDuration;
            double y2 = worldLoc2.Y - object2.v.Y * frameDuration;
            Vector3D middle2 = new Vector3D(x2, y2, 0);
            Vector3D deltaMiddle = middle2 - middle1;
            double d = deltaMiddle.Length;
            double final = distanceAtFrameEnd - d;
            double target = collisionDistance - d;
            double fractionOfFrameToRevert = final != 0 ? target / final : 1.0;
            double fractionIntoFrame = 1.0 - fractionOfFrameToRevert;
            double deltaTDuringStep = frameDuration * fractionOfFrameToRevert;
            double rewind_TimeUsed = frameDuration * fractionIntoFrame;
            object1.mc.X = x1 + object1.v.X * deltaTDuringStep;
            object1.mc.Y = y1 + object1.v.Y * deltaTDuringStep;

            object2.mc.X = x2 + object2.v.X * deltaTDuringStep;
            object2.mc.Y = y2 + object2.v.Y * deltaTDuringStep;
            return rewind_TimeUsed;
        }
    }
}
