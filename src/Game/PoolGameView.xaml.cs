/*
 * Builds one pool game from the shared initial data: a physics object on that data, an eight-ball
 * state given four keyed labels, and a game loop, both drawing on the same canvas. The constructor
 * does all setup, and the menu handler later runs StartGame and then the loop on one background
 * thread.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CanvasControls;
using GameEngine;
using Logic;
using PhysicsNamespace;

namespace Game
{
    public partial class PoolGameView
    {
        private Shapes.InitialDataSingleton data;
        private ShapeGameLoop game;
        private GameState gameState;
        private Physics physic;
        private System.Threading.Thread gameThread;
        
        public PoolGameView()
        {
            InitializeComponent();

            data = Shapes.InitialDataSingleton.Instance();
            physic = new Physics(data);

            // Keys are how the game state finds the label it updates, so they must match the keys
            // it looks up.
            Dictionary<string,Label> dictionary = new Dictionary<string,Label>();
            dictionary.Add("state", this.lbGameState);
            dictionary.Add("faul", this.lbFaul);
            dictionary.Add("player1score", this.lbPlayer1Score);
            dictionary.Add("player2score", this.lbPlayer2Score);

            this.GameCanvas.Init(CanvasType.WithMemory);

            gameState = new _8BallState(data,dictionary,physic, GameCanvas.canvas);
            game = new ShapeGameLoop(data, GameCanvas.canvas ,gameState, physic);


            // The shapes file path is set before Load.
            this.GameCanvas.canvas.ShapesPath = "PoolShapes.xml";
            this.GameCanvas.canvas.Load(this, null);            
        }


        private void MenuItem_Click_1(object sender, RoutedEventArgs e)
        {
            // Returns while a started game thread is still alive, so a second click cannot start
            // another game.
            if (gameThread != null && gameThread.IsAlive)
                return;
            gameThread = new System.Threading.Thread((object o) =>
            {
                gameState.StartGame();
                game.Run();
            });

            // A background thread does not keep the process running once the window closes.
            gameThread.IsBackground = true;
            gameThread.Start();
        }
        
    }
}
