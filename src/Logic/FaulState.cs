/*
 * Decides, after each shot, which foul applies and what must happen before the 8-ball state
 * machine may go on. IsFaul reads game.Scored and replaces game.faulState. A black ball pocketed
 * during the break, or a pocketed white, calls for that ball to be placed again. A black pocketed
 * later ends the game. Otherwise the shot is clean or a fixed foul. FixFaul of the chosen object
 * then either waits for a click that places a ball again or hands control back through
 * game.state.AfterFoul.
 */
using VELRATOR.ModelModuleProject.ShapesModel;
using System.Linq;

namespace Logic
{
    public abstract class FaulState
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

        /// <summary>
        /// Black is checked before white, so when both are in Scored only the black branch runs. A
        /// restoration sets lastError, which makes the later re-check choose FixedFaul instead of
        /// NoFaul.
        /// </summary>
        public void IsFaul()
        {
            if (game.Scored.Find(a => a.flag == "black") != null)
            {
                if (game.state is Break)
                {
                    game.faulState = new RestoreBlack(this);
                    game.lastError = game.faulState;
                }
                else
                {
                    // With fewer than 2 of the current color pocketed, the opponent is made
                    // current before WonGame is built and so is shown as winner. With exactly 2,
                    // the current player wins.
                    if (game.Scored.Count(a => a.flag == game.playerMenager.current.color) < 2)
                    {
                        game.playerMenager.Switch();
                        game.state = new WonGame(game.state);
                    }
                    else if (game.Scored.Count(a => a.flag == game.playerMenager.current.color) == 2)
                        game.state = new WonGame(game.state);
                }
            }
            else if (game.Scored.Find(a => a.flag == "white") != null)
            {
                game.faulState = new RestoreWhite(this);
                game.lastError = game.faulState;
            }
            else
            {
                game.SetFaulInfo("");
                if (game.lastError == null)
                    game.faulState = new NoFaul(this);
                else
                    game.faulState = new FixedFaul(this);
            }
        }

        public abstract void FixFaul();
    }

    public class NotDetermined : FaulState
    {
        private FaulState previous;
        public NotDetermined(FaulState state) : this(state.Game)
        {
            previous = state;
        }
        public NotDetermined(_8BallState game)
        {
            this.Game = game;
        }

        /// <summary>
        /// In the win branch IsFaul leaves game.faulState as this object, so the guard keeps
        /// FixFaul from being re-entered on it.
        /// </summary>
        public override void FixFaul()
        {
            IsFaul();
            if (!(game.state is WonGame))
                game.faulState.FixFaul();
        }
    }

    public class RestoreBlack : FaulState
    {
        private FaulState previous;
        public RestoreBlack(FaulState state) : this(state.Game)
        {
            previous = state;
            // The message names the player who is not current.
            game.SetFaulInfo(game.playerMenager.GetOther().name + "restores black ball");
        }
        public RestoreBlack(_8BallState game)
        {
            this.Game = game;
        }
        public override void FixFaul()
        {
            // Nothing continues until a canvas click reaches _8BallState.RestoreBlack, which
            // removes this subscription and re-runs IsFaul.
            game.canvas.HandleGameInput += game.RestoreBlack;
        }
    }
    public class RestoreWhite : FaulState
    {
        private FaulState previous;
        public RestoreWhite(FaulState state) : this(state.Game)
        {
            previous = state;
            game.SetFaulInfo(game.playerMenager.GetOther().name + "restores white ball");
        }
        public RestoreWhite(_8BallState game)
        {
            this.Game = game;
        }
        public override void FixFaul()
        {
            game.canvas.HandleGameInput += game.RestoreWhite;
        }
    }

    public class NoFaul : FaulState
    {
        private FaulState previous;
        public NoFaul(FaulState state) : this(state.Game)
        {
            previous = state;
        }
        public NoFaul(_8BallState game)
        {
            this.Game = game;
        }
        public override void FixFaul()
        {
            game.state.AfterFoul();
        }
    }
    /// <summary>
    /// Ends evaluation the same way as NoFaul. The State subclasses tell the two apart by type and
    /// give the turn to the other player on FixedFaul.
    /// </summary>
    public class FixedFaul : FaulState
    {
        private FaulState previous;
        public FixedFaul(FaulState state) : this(state.Game)
        {
            previous = state;
        }
        public FixedFaul(_8BallState game)
        {
            this.Game = game;
        }
        public override void FixFaul()
        {
            
            game.state.AfterFoul();
        }
    }


}
