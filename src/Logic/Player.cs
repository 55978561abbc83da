/*
 * Keeps the two players of an 8-ball game, which one is current, and which ball group each owns.
 * Switch and GetOther toggle between player1 and player2. OpenTable gives the current player the
 * named group and the other player the opposite one.
 */
using VELRATOR.ModelModuleProject.ShapesModel;
using System.Collections.Generic;
using System.Linq;

namespace Logic
{
    public class Player
    {
        public string name;
        public string color;

        public bool AllScored(List<Shape> score)
        {
            // True only for exactly 2 balls of this player's color in the list.
            if (score.Count(a => a.flag == color) == 2)
                return true;
            else return false;

        }

    }
    public class TwoPlayerManager
    {
        public Player current;
        public Player player1;
        public Player player2;

        public void Switch()
        {
            // A current that is neither player becomes player1.
            if (current == player1)
                current = player2;
            else current = player1;
        }
    }
    public class _8BallPlayerManager : TwoPlayerManager
    {

        public _8BallPlayerManager()
        {
            player1 = new Player { name = "player1" };
            player2 = new Player { name = "player2" };
            current = player1;
        }
        public Player GetOther()
        {
            if (current == player1)
                return player2;
            else return player1;
        }
        public void OpenTable(string flag)
        {
            // Any flag other than "full" or "stripe" leaves both colors unchanged.
            switch (flag)
            {
                case "full":
                    current.color = "full";
                    GetOther().color = "stripe";
                    break;
                case "stripe":
                    current.color = "stripe";
                    GetOther().color = "full";
                    break;
            }
        }
    }
}
