using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Anville.Tests
{
    public class JobTests
    {
        [Fact]
        public void Begin_TitleThenFreshZStartsPlayAndPlayerRestsOnGrass()
        {
            using var play = new Play();
            play.Frames(3);
            Assert.Equal(2, Game1.GAME_STATE);

            play.Begin();

            Assert.Equal(0, Game1.GAME_STATE);
            Assert.Equal(448, play.player.position.Y);
            Assert.Equal(0, Game1.height);
        }
    }
}
