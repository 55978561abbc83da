/*
 * Physics steps for shapes. Unary strategies move a shape by its velocity, slow it by friction, or
 * reflect its velocity off the walls of a 100–900 box. The binary strategy resolves two
 * overlapping circles with the one-dimensional elastic collision formula on each axis. Friction
 * and collision also append marker shapes to data.VectorAnalitics.
 */
using VELRATOR.ModelModuleProject.ShapesModel;
using VELRATOR.ModelModuleProject;
using Shapes;
using System;
using System.Windows;
using System.Windows.Media.Media3D;
namespace PhysicsNamespace
{
    abstract class UnaryCirclePhysicsStrategy
    {
        public abstract void CirclePhysis(Shape item, double dt, InitialDataSingleton data);
    }
    class Euler : UnaryCirclePhysicsStrategy
    {
        public override void CirclePhysis(Shape item, double dt, InitialDataSingleton data)
        {          
                // Explicit Euler step; e.g. v = (2, 0) with dt = 0.5 moves the shape 1 unit along
                // X.
                item.mc += item.v * dt;
        }      
    }
    class Friction : UnaryCirclePhysicsStrategy
    {
        public override void CirclePhysis(Shape item, double dt, InitialDataSingleton data)
        {
            // A zero velocity is skipped because normalising a zero-length vector yields NaN
            // components.
            if (!(item.v.X == 0 && item.v.Y == 0))
            {
                Vector3D _curVector = item.v;
                _curVector.Normalize();
                Vector3D _result;
                // Deceleration of constant magnitude 80·dt opposite the motion; e.g. dt = 0.1
                // gives a change of length 8.
                _result = -_curVector * 20 * 4 * dt;            

                // Clamping makes friction stop the shape rather than reverse it; e.g. speed 5
                // against a change of 8 leaves velocity zero.
                if (_result.Length > item.v.Length)
                    _result = -item.v;
                item.v += _result;

                // Adds a line from the centre along the applied friction change.
                data.VectorAnalitics.Add(new Line { color = System.Windows.Media.Colors.Black, filled = true, mc = item.mc, P2 = item.mc + _result, v = new Vector3D()});
            }
        }
    }

    class BoxForCircles : UnaryCirclePhysicsStrategy
    {
        public override void CirclePhysis(Shape item, double dt, InitialDataSingleton data)
        {
            Circle _item = (Circle)item;

            // Walls sit at 100 and 900 on both axes, offset by the radius. A component flips only
            // while moving toward the wall, so a circle still past it is not flipped back on the
            // next step.
            if (_item.MC.X >= 900 - _item.Radius && _item.v.X > 0)
                _item.v.X *= -1;
            if (_item.MC.X <= _item.Radius + 100 && _item.v.X < 0)
                _item.v.X *= -1;
            if (_item.MC.Y >= 900 - _item.Radius && _item.v.Y > 0)
                _item.v.Y *= -1;
            if (_item.MC.Y <= _item.Radius + 100 && _item.v.Y < 0)
                _item.v.Y *= -1;
        }
    }

   public abstract  class BinaryCirclePhysicsStrategy
    {
        public abstract void CirclePhysis(Shape item1, Shape item2, double dt, InitialDataSingleton data); //(Obiekt zmienia swoj kierunek vektor, Obiekt ktory slad zostawia, czas w ms iterwał)
    }

    class CirclesCollison : BinaryCirclePhysicsStrategy
    {
        public override void CirclePhysis(Shape item1, Shape item2, double dt, InitialDataSingleton data)
        {
            Circle Circle1 = (Circle)item1;
            Circle Circle2 = (Circle)item2;

            //Wywalenie obiektów które w okręgu są poza swoim obszarem widzenia
            if (Circle1.MC.X + Circle1.Radius + Circle2.Radius > Circle2.MC.X && Circle1.MC.X < Circle2.MC.X + Circle1.Radius + Circle2.Radius && Circle1.MC.Y + Circle1.Radius + Circle2.Radius > Circle2.MC.Y && Circle1.MC.Y < Circle2.MC.Y + Circle1.Radius + Circle2.Radius)
            {
                double dis = Math.Sqrt((Circle1.MC.X - Circle2.MC.X) * (Circle1.MC.X - Circle2.MC.X) + (Circle1.MC.Y - Circle2.MC.Y) * (Circle1.MC.Y - Circle2.MC.Y)); //dystans pomiedzy sroakiem kolkow

                if (dis < Circle1.Radius + Circle2.Radius) //sprawdzenie czy nastapila kolizja
                {
                    // Contact point splits the centre line in the ratio r1:r2; e.g. x1 = 0, r1 =
                    // 10, x2 = 30, r2 = 20 gives (0·20 + 30·10)/30 = 10, on circle 1's rim.
                    double m_p_1 = (Circle1.MC.X * Circle2.Radius + Circle2.MC.X * Circle1.Radius) / (Circle1.Radius + Circle2.Radius); // Obliczenie srodka ( x ) pomerania
                    double m_p_2 = (Circle1.MC.Y * Circle2.Radius + Circle2.MC.Y * Circle1.Radius) / (Circle1.Radius + Circle2.Radius); // ( y )

                    data.VectorAnalitics.Add(new Circle { color = System.Windows.Media.Colors.Red, filled = true, mc = new Vector3D { X = m_p_1, Y = m_p_2 }, Radius = 4, v = new Vector3D { X = 0, Y = 0, Z = 0 } }); //wstawianie punktu kolizji

                    //Wypropadkowanie predkosci gdy obiekt uderza w inny obiekt
                    //W tym przypadku wartosci ich v sa te same jakby jeden drugiemu oddal swoja predkosc bo maja takie same rozmiary.

                    //Predkosc
                    double vx1 = (Circle1.v.X * (Circle1.mass - Circle2.mass) + (2 * Circle2.mass * Circle2.v.X)) / (Circle1.mass + Circle2.mass);
                    // This writes Circle2.v.X at once, so vx1 must be computed before it from the
                    // old value. Example: m1 = 1, m2 = 3, v1 = 4, v2 = 0 gives vx1 = -2 and vx2 =
                    // 2.
                    double vx2 = (Circle2.v.X = ((Circle2.v.X * (Circle2.mass - Circle1.mass) + (2 * Circle1.mass * Circle1.v.X))) / (Circle1.mass + Circle2.mass)); //Odwrotnie
                    // Computed before the next line overwrites Circle2.v.Y, for the same reason as
                    // vx1.
                    double vy1 = (Circle1.v.Y * (Circle1.mass - Circle2.mass) + (2 * Circle2.mass * Circle2.v.Y)) / (Circle1.mass + Circle2.mass);
                    double vy2 = (Circle2.v.Y = ((Circle2.v.Y * (Circle2.mass - Circle1.mass) + (2 * Circle1.mass * Circle1.v.Y))) / (Circle1.mass + Circle2.mass));

                    //aktualizacja predkosci
                    Circle1.v.X = vx1;
                    Circle2.v.X = vx2;
                    Circle1.v.Y = vy1;
                    Circle2.v.Y = vy2;

                    // Advances both circles one step along their new velocities within this same
                    // call, separate from any Euler step.
                    Circle1.mc.X += Circle1.v.X * dt;
                    Circle1.mc.Y += Circle1.v.Y * dt;
                    Circle2.mc.X += Circle2.v.X * dt;
                    Circle2.mc.Y += Circle2.v.Y * dt;
                }
            }
        }
    }
}
