/*
 * Holds what a running game shares: setup data, physics, the canvas, status labels, the list of
 * pocketed balls and whether balls are moving. A shot starts when PlayerMove, used as a mouse
 * handler, gives the white ball a velocity and switches to Movement. NoMovement switches back and
 * raises OnAfterTurn, which subclasses use to judge the shot.
 */
using CanvasControls;
using PhysicsNamespace;
using VELRATOR.ModelModuleProject.ShapesModel;
using Shapes;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Media3D;

namespace Logic
{
    public class GameState
    {
        public delegate void AfterTurnDelegate();
        public event AfterTurnDelegate OnAfterTurn;

        public Physics _physic;
        public MovementState _movement;
        public InitialDataSingleton data;

        public List<Shape> Scored = new List<Shape>();

        public Dictionary<string, Label> infoGUI;
        public Basic2DCanvas canvas;

        public GameState(InitialDataSingleton data,
                         Dictionary<string, Label> infoGUI,
                         Physics physic,
                         Basic2DCanvas canvas)
        {
            this.data = data;
            this.infoGUI = infoGUI;
            _movement = new NoMovement(this);
            _physic = physic;
            this.canvas = canvas;
        }

        public void SetStateInfo(string str)
        {
            // The indexer runs at once, so a missing "state" key throws here. Only the Content
            // assignment is queued on the label's dispatcher thread.
            infoGUI["state"].Dispatcher.BeginInvoke(new Action(() => infoGUI["state"].Content = str));
        }
        public void SetFaulInfo(string str)
        {
            infoGUI["faul"].Dispatcher.BeginInvoke(new Action(() => infoGUI["faul"].Content = str));
        }
        public void NoMovement()
        {
            _movement = new NoMovement(_movement);
            if (OnAfterTurn != null)
                OnAfterTurn();
        }
        public virtual void StartGame()
        {
            SetStateInfo("New Game Started " + DateTime.Now.ToString() + "\n");
        }

        public void PlayerMove(object sender, MouseButtonEventArgs e)
        {
            
            // Velocity is the offset from the ball's centre to the click, so it grows with
            // distance: a ball at (100, 200) and a click at (300, 200) give v = (200, 0, 0).
            Point mouse = e.GetPosition((UIElement)sender);
            Vector3D dir = new Vector3D(mouse.X, mouse.Y, 0);

            Shape player = GetPlayer();

            player.v = dir - player.mc;;

            _movement = new Movement(_movement);
        }
        public virtual Shape GetPlayer()
        {
            // List.Find returns null when no white circle exists.
            Shape player = data.circles.Find(n => n.flag == "white");
            return player;
        }
        public void BallScored(Shape shape)
        {
            Scored.Add(shape);
        }
        public bool IsMovement()
        {
            return _movement is Movement;
        }
    }
}
