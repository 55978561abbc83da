/*
 * Movement states that share one GameState reference and name themselves through ToString.
 * Building a state from the previous one carries that state's GameState over.
 */
using System;
using System.Windows;
using System.Windows.Input;
using VELRATOR.ModelModuleProject.ShapesModel;

namespace Logic
{
        public abstract class MovementState
        {
          protected GameState game;
            public GameState Game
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
        }
        public class NoMovement : MovementState
        {
            /// <summary>
            /// Takes over the previous state's GameState and does not reattach the mouse handler.
            /// </summary>
            public NoMovement(MovementState state)
                : this(state.Game)
            {
            }
            public NoMovement(GameState game)
            {
                this.Game = game;
            }
            public override string ToString()
            {
                return "NoMovement";
            }
        }

        public class Movement : MovementState
        {
            public Movement(MovementState state)
               : this(state.Game)
            {
                // The chained constructor has already set game, so the handler can be detached
                // here; the new delegate matches the attached one because delegate equality
                // compares target and method.
                this.game.canvas.HandleGameInput -= new EventHandler<MouseButtonEventArgs>(game.PlayerMove); //unHandle the mouse
            }
            public Movement(GameState game)
            {
                this.Game = game;
            }
            public override string ToString()
            {
                return "Movement";
            }
        }        
}
