/*
 * Runs 8-ball rules as a state machine on top of GameState, with game.state moving from Break to
 * OpenTable to Turn and finally WonGame. When the balls stop, OnAfterTurn calls AfterTurn, and
 * each State answers with game.FixFaul. The foul objects end in state.AfterFoul, which builds the
 * next State. Constructors taking a State call BeforeTurn, which shows the status and, except in
 * WonGame, subscribes PlayerMove for the next shot. The Restore handlers place a pocketed ball
 * again at a clicked point and re-run foul evaluation.
 */
using PhysicsNamespace;
using VELRATOR.ModelModuleProject.ShapesModel;
using Shapes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Logic
{
    public class _8BallState : GameState
    {
        public State state;
        public FaulState faulState;
        public _8BallPlayerManager playerMenager;
        /// <summary>
        /// Set by IsFaul when a ball must be restored, and cleared by each FixFaul call. If it is
        /// still set when IsFaul finds nothing, the result is FixedFaul rather than NoFaul.
        /// </summary>
        public FaulState lastError = null;
        public _8BallState(
                           InitialDataSingleton data, 
                           Dictionary<string, Label> infoGUI,
                           Physics physic,
                           CanvasControls.Basic2DCanvas canvas
            ) : base(data,infoGUI,physic,canvas)
        {
            playerMenager = new _8BallPlayerManager();
            // The overload taking the game does not call BeforeTurn, so this does not subscribe
            // shot input; the Break built in StartGame does.
            state = new Break(this);
            this.OnAfterTurn += AfterTurn;
        }

        public void SetScoreInfo()
        {
            infoGUI["player1score"].Dispatcher.BeginInvoke(new Action(() => infoGUI["player1score"].Content = Scored.Count(a => a.flag == playerMenager.player1.color)));
            infoGUI["player2score"].Dispatcher.BeginInvoke(new Action(() => infoGUI["player2score"].Content = Scored.Count(a => a.flag == playerMenager.player2.color)));
        }

        public void FixFaul()
        {
            // Clearing first means only restorations found during this evaluation turn a clean
            // result into FixedFaul.
            lastError = null;
            faulState = new NotDetermined(this);
            faulState.FixFaul();
        }

        public void RestoreBlack(object sender, MouseButtonEventArgs e)
        {
            Point mouse = e.GetPosition((UIElement)sender);
            this.data.shapes.Add(new Circle
            {
                Radius = 20,
                filled = true,
                mass = 10,
                mc = new System.Windows.Media.Media3D.Vector3D(mouse.X, mouse.Y, 0),
                context = VELRATOR.ModelModuleProject.ShapesModel.UseContext.Physic,
                flag = "black",
                Image = @"Images\ball8.bmp",
            });
            // First throws if no black ball is in Scored. After removal, the re-check in IsFaul no
            // longer sees it.
            Shape ball = Scored.First(a => a.flag == "black");
            Scored.Remove(ball);
            // Unsubscribing keeps one click from placing more than one ball. IsFaul then swaps
            // game.faulState, so the following FixFaul runs on the new foul object, for example
            // RestoreWhite when the white was pocketed too.
            canvas.HandleGameInput -= this.RestoreBlack;
            this.faulState.IsFaul();
            faulState.FixFaul();
        }
        public void RestoreWhite(object sender, MouseButtonEventArgs e)
        {
            Point mouse = e.GetPosition((UIElement)sender);
            this.data.shapes.Add(new Circle
            {
                Radius = 20,
                color = Colors.White,
                filled = true,
                mass = 10,
                mc = new System.Windows.Media.Media3D.Vector3D(mouse.X, mouse.Y, 0),
                context =VELRATOR.ModelModuleProject.ShapesModel.UseContext.Physic,
                flag = "white",
                Image = @"Images\ball0.bmp",
            });
            Shape ball = Scored.First(a => a.flag == "white");
            Scored.Remove(ball);
            canvas.HandleGameInput -= this.RestoreWhite;
            this.faulState.IsFaul();
            faulState.FixFaul();
        }
        public override Shape GetPlayer()
        {
            Shape player = data.circles.Find(n => n.flag == "white");
            return player;
        }
        public override void StartGame()
        {
            // Using the State overload calls BeforeTurn, which shows who breaks and subscribes
            // PlayerMove.
            state = new Break(state);

        }

        public void AfterTurn()
        {
            state.AfterTurn();
        }
    }


    public abstract class State
    {
        protected _8BallState game;

        public _8BallState Game
        {
            get
            {
                return game;
            }

            set
            {
                game = value;
            }
        }
        public abstract void BeforeTurn();
        public abstract void AfterTurn();
        public abstract void AfterFoul();

    }

    public class Break : State
    {
        public Break(State state) : this(state.Game)
        {
            BeforeTurn();
        }
        public Break(_8BallState game)
        {
            this.Game = game;
        }
        public override string ToString()
        {
            return game.playerMenager.current.name + " breaks";
        }
        public override void BeforeTurn()
        {
            game.SetStateInfo(ToString());
            game.canvas.HandleGameInput += game.PlayerMove;
        }
        public override void AfterTurn()
        {
            
            game.FixFaul();
        }

        /// <summary>
        /// Only NoFaul and FixedFaul call this. A clean break keeps the same player for the open
        /// table, while a break that needed a restoration passes it to the opponent.
        /// </summary>
        public override void AfterFoul()
        {
            if (game.faulState is FixedFaul)
            {
                game.playerMenager.Switch();
                game.state = new OpenTable(this);
            }
            else if (game.faulState is NoFaul) 
            {
                game.state = new OpenTable(this);
            }
        }
    }

    public class OpenTable : State
    {

        public OpenTable(State state) : this(state.Game)
        {
            BeforeTurn();
        }
        int BeforeTurnScore = 0;
        int TurnScore = 0;
        public OpenTable(_8BallState game)
        {
            this.Game = game;
        }
        public override string ToString()
        {
            return game.playerMenager.current.name + " opens table";
        }
        public override void BeforeTurn()
        {
            game.SetStateInfo(ToString());
            game.canvas.HandleGameInput += game.PlayerMove;
            // Counts all full and stripe balls pocketed so far, so AfterFoul can tell how many
            // fell during this shot.
            BeforeTurnScore = game.Scored.Count(a => a.flag == "full") + game.Scored.Count(a => a.flag == "stripe");
            
        }
        public override void AfterTurn()
        {
            game.SetStateInfo("OpenTable after turn");;
            game.FixFaul();
        }

        public override void AfterFoul()
        {
            // Example: 3 group balls pocketed before the shot and 5 now give TurnScore 2.
            TurnScore = game.Scored.Count(a => a.flag == "full") + game.Scored.Count(a => a.flag == "stripe") -BeforeTurnScore;  
            if (game.faulState is FixedFaul)
            {
                
                game.playerMenager.Switch();
                game.state = new OpenTable(this);
            }
            else if (game.faulState is NoFaul)
            { 
                if (TurnScore > 0)
                {
                    // With Count 7 and TurnScore 2, the flag at index 5 is read, the earlier of
                    // the last two entries. That group goes to the current player, who keeps
                    // shooting in Turn.
                    game.playerMenager.OpenTable(game.Scored[game.Scored.Count - TurnScore].flag);
                    game.state = new Turn(this);
                }
                else
                {
                    game.playerMenager.Switch();
                    game.state = new OpenTable(this);
                }
            }
        }
    }

    public class Turn : State
    {
        public Turn(State state) : this(state.Game)
        {
            BeforeTurn();
        }
        int BeforeTurnScore = 0;
        int TurnScore = 0;
        public Turn(_8BallState game)
        {
            this.Game = game;
        }
        public override string ToString()
        {
            return game.playerMenager.current.name + "( color - " + game.playerMenager.current.color + ") turn";
        }
        public override void BeforeTurn()
        {
            game.SetStateInfo(ToString());
            game.canvas.HandleGameInput += game.PlayerMove;
            // The callback gets a ball flag. If it is not the current player's color while that
            // player has fewer than 2 of it pocketed, the white ball is moved from shapes into
            // Scored. The next IsFaul then treats the white as pocketed and the other player
            // restores it. With 2 pocketed, any flag is accepted.
            game._physic.ballCollisions.SetWhiteBallHandler(
                flag => {
                    if (flag != game.playerMenager.current.color   
                        && game.Scored.Count(a=>a.flag==game.playerMenager.current.color)<2
                        )
                    {
                        Shape ball = game.data.shapes.Find(a => a.flag == "white");
                        game.Scored.Add(ball);
                        game.data.shapes.Remove(ball);
                        game.SetFaulInfo(game.playerMenager.current.name + "hit wrong color");
                    }
                    

                });
            // Counted only for the current player's color, the one TurnScore is measured against.
            BeforeTurnScore = game.Scored.Count(a => a.flag == game.playerMenager.current.color);
        }
        public override void AfterTurn()
        {
            game.FixFaul();
        }
        public override void AfterFoul()
        {
            TurnScore = game.Scored.Count(a => a.flag == game.playerMenager.current.color) - BeforeTurnScore;
            // A fixed foul hands the turn over whatever was pocketed. On a clean shot, a positive
            // TurnScore keeps the player and refreshes both score labels, and zero switches.
            if (game.faulState is FixedFaul)
            {
                game.playerMenager.Switch();
                game.state = new Turn(this);
            }
            else if (game.faulState is NoFaul)
            {
                if (TurnScore > 0)
                {
                    game.SetScoreInfo();
                    game.state = new Turn(this);
                }
                else {
                    game.playerMenager.Switch();
                    game.state = new Turn(this);
                }
            }
        }
    }
    /// <summary>
    /// Ends the chain: BeforeTurn subscribes no shot input, and AfterTurn and AfterFoul do nothing.
    /// The name shown is whoever is current when it is built, which IsFaul may have switched first.
    /// </summary>
    public class WonGame : State
    {
        public WonGame(State state) : this(state.Game)
        {
            BeforeTurn();
        }
        public WonGame(_8BallState game)
        {
            this.Game = game;
        }
        public override string ToString()
        {
            return game.playerMenager.current.name + "Won Game";
        }
        public override void BeforeTurn()
        {
            game.SetStateInfo(ToString());
        }

        public override void AfterFoul()
        {
        }

        public override void AfterTurn()
        {
            
        }
    }

}
