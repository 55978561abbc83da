/*
 * Runs per-step game rules over circles. LogicEngine builds a ShapeLogic, registers a sink-scoring
 * strategy and a stillness-check strategy, and wires their events to GameState handlers. RunLogics
 * calls DoLogic, which first tests every circle–sink pair and then runs each group strategy over
 * the whole circle list. Both strategies invoke their events directly, so handlers must be
 * attached before the first DoLogic call.
 */
using System;
using VELRATOR.ModelModuleProject.ShapesModel;
using System.Collections.Generic;
using PhysicsNamespace;
using Shapes;
using System.Linq;

namespace Logic
{
    public abstract class BinaryLogicStrategy
    {
        public abstract void BinaryLogic(Shape obj1, Shape obj2, double dt, InitialDataSingleton data);
    }

    public abstract class GroupLogicStrategy
    {
        public abstract void UnaryLogic(List<Shape> obj1, double dt, InitialDataSingleton data);
    }

    class CircleInSinkCircle : BinaryLogicStrategy
    {
        public delegate void HandleScore(Shape shape);
        public event HandleScore Scored;

        /// <summary>
        /// Uses a cheap bounding-box reject, then the exact centre distance, and scores only when
        /// the circle lies wholly inside the sink; e.g. sink radius 30 and circle radius 10 score
        /// for centre distances up to 20.
        /// </summary>
        public override void BinaryLogic(Shape Circle, Shape Sink, double dt, InitialDataSingleton data) //sprawdza czy sie przeciecaja
        {
            Circle circle = (Circle)Circle;
            Circle sink = (Circle)Sink;

            // Each axis difference must be below the sum of the radii, in both directions, before
            // the square root is computed.
            if (sink.MC.X - circle.MC.X < circle.Radius + sink.Radius && circle.MC.X - sink.MC.X < circle.Radius + sink.Radius && sink.MC.Y - circle.MC.Y < circle.Radius + sink.Radius && circle.MC.Y - sink.MC.Y < circle.Radius + sink.Radius)
            {
                double dis = Math.Sqrt((circle.MC.X - sink.MC.X) * (circle.MC.X - sink.MC.X) + (circle.MC.Y - sink.MC.Y) * (circle.MC.Y - sink.MC.Y));
                if (dis <= sink.Radius - circle.Radius)
                {
                    // One circle is tested against every sink in the same pass, so this check
                    // keeps it from scoring twice once it has left data.shapes.
                    if (data.shapes.Contains(circle))
                    {
                        Scored(circle);
                        data.shapes.Remove(circle);
                    }
                }
            }
        }
    }

    public class CircleNotMove : GroupLogicStrategy
    {
        public delegate void IsTrueEventHandler();
        public event IsTrueEventHandler SignalEvent;

        public delegate bool Movment();
        public event Movment IsMovement;
        public override void UnaryLogic(List<Shape> obj1, double dt, InitialDataSingleton data)
        {
                        // The stillness test runs only while the IsMovement handler reports that
                        // movement is in progress.
                        if (IsMovement())
                        {
                            // Counts circles whose velocity lies within ±1 on both axes; e.g. v =
                            // (0.5, -1) counts, v = (1.2, 0) does not.
                            int hits = obj1.Count(n =>
                            n.v.X <= 1 && n.v.X >= -1 &&
                            n.v.Y <= 1 && n.v.Y >= -1
                            );
                            // For an empty list hits and Count are both 0, so the event still
                            // fires.
                            if (hits == obj1.Count)
                                SignalEvent();
                        }
        }           
    }

    public class ShapeLogic
    {
        private InitialDataSingleton _data;
        private List<BinaryLogicStrategy> _Blist = new List<BinaryLogicStrategy>();
        private List<GroupLogicStrategy> _Ulist = new List<GroupLogicStrategy>();

        public ShapeLogic(InitialDataSingleton data)
        {
            this._data = data;
        }

        public void AddBinaryLogicsStrategy(BinaryLogicStrategy strategy)
        {
            this._Blist.Add(strategy);
        }
        public void AddUnaryLogicsStrategy(GroupLogicStrategy strategy)
        {
            this._Ulist.Add(strategy);
        }

        public void DoLogic(double ms)
        {
            foreach (var item in this._Blist)
            {
                // Only CircleInSinkCircle strategies are paired with circles and sinks; any other
                // binary strategy added here is skipped.
                if (item is CircleInSinkCircle) 
                {
                    foreach (var item1 in _data.circles)
                    {
                        foreach (var item2 in _data.sinks)
                        {
                            item.BinaryLogic(item1, item2, ms, _data);                           
                        }
                    }
                }
            }
            foreach (var item in this._Ulist)
            {
                    // Group strategies always receive the full circle list, not data.shapes.
                    item.UnaryLogic(_data.circles, ms, _data);
            }
        }
    }
    public class LogicEngine
    {
        ShapeLogic _shapeLogic;

        public LogicEngine(InitialDataSingleton data, GameState gameState)
        {
            _shapeLogic = new ShapeLogic(data);

            CircleInSinkCircle logic1 = new CircleInSinkCircle();
            logic1.Scored += gameState.BallScored;           
            _shapeLogic.AddBinaryLogicsStrategy(logic1);

            CircleNotMove logic2 = new CircleNotMove();
            logic2.IsMovement += gameState.IsMovement;
            logic2.SignalEvent += gameState.NoMovement;
            _shapeLogic.AddUnaryLogicsStrategy(logic2);
        }

        public void RunLogics(double ms)
        {
            _shapeLogic.DoLogic(ms);
        }
    }
}
