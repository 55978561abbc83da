using Logic;
using Xunit;

namespace Enterprise.Tests.Game
{
    // The pool game's balls, physics and states rest on WPF types (Vector3D, Color, visuals, labels),
    // which Mono lacks; the players' turn and group rules do not.
    public class EightBallPlayersTests
    {
        [Theory]
        [InlineData("full", "full", "stripe")]
        [InlineData("stripe", "stripe", "full")]
        [InlineData("black", null, null)]
        public void OpeningTheTableGivesTheShooterThePottedGroup(string potted, string shooter, string other)
        {
            var players = new _8BallPlayerManager();
            players.Switch();
            players.OpenTable(potted);

            Assert.Same(players.player2, players.current);
            Assert.Equal(shooter, players.current.color);
            Assert.Equal(other, players.GetOther().color);
            players.Switch();
            Assert.Same(players.player1, players.current);
        }
    }
}
