using System.Collections.Concurrent;
using System.Windows.Media;
using CanvasControls;
using Logic;
using PhysicsNamespace;
using Shapes;
using VELRATOR.ModelModuleProject.ShapesModel;

namespace GameEngine
{
    /// <summary>
    /// The pool game's loop: each frame moves the balls (physics), applies the rules (scoring,
    /// the end of a shot) and draws the table with the friction vectors of that frame. Player
    /// input reaches the game through the canvas's HandleGameInput, not through ProcessInput.
    /// </summary>
    public class ShapeGameLoop : Loop
    {
        private readonly InitialDataSingleton data;
        private readonly Basic2DCanvas canvas;
        private readonly Physics physic;
        private readonly LogicEngine logic;

        public ShapeGameLoop(InitialDataSingleton data, Basic2DCanvas canvas, GameState gameState, Physics physic)
        {
            this.data = data;
            this.canvas = canvas;
            this.physic = physic;
            logic = new LogicEngine(data, gameState);
        }

        public override void ProcessInput()
        {
        }

        public override void Update(double ms)
        {
            // A fresh collection each frame: the physics fills it and marks it complete.
            data.VectorAnalitics = new BlockingCollection<Shape>();
            physic.RunPhysics(ms);
            logic.RunLogics(ms);
        }

        public override void Render()
        {
            // The canvas belongs to the UI thread; the loop waits until the frame is drawn.
            canvas.Dispatcher.Invoke(() =>
            {
                canvas.Render(data.shapes);
                // The vectors were made on the loop's thread, and a visual draws only on the
                // thread that made it, so each gets one of the UI thread's.
                foreach (var vector in data.VectorAnalitics)
                    vector.shapeVisual = new DrawingVisual();
                canvas.Render(data.VectorAnalitics);
            });
        }

        public override void Log()
        {
        }
    }
}
