/*
 * Each test here starts from a Play, usually with the spawner held off and the player on the
 * grass, and pins down one rule beneath the jobs: blocking and wrapping while walking, gravity and
 * its cap, anvils stacking, the spawner turning, when a slash lands, what an explosion removes,
 * and which anvils crush.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Anville.Tests
{
    /// <summary>The rules and branches that the jobs rest on.</summary>
    public class RuleTests
    {
        [Fact]
        public void Walking_TileBesideBlocksTheStepAndTheEdgesWrap()
        {
            using var play = new Play();
            play.HoldOffAnvils();
            play.Begin();
            var anvil = Play.Anvil(26, 448);
            // The anvil at 26 is in the way of a player at x 0, so five frames of Right leave it
            // there.
            play.Frames(5, Keys.Right);
            Assert.Equal(0, play.player.position.X);

            Game1.tiles.Remove(anvil);
            // 478 + 3 passes 480, so the step wraps the player to −32; a step left from −32 wraps
            // it back to 480.
            play.player.position.X = 478;
            play.Frames(1, Keys.Right);
            Assert.Equal(-32, play.player.position.X);
            play.Frames(1, Keys.Left);
            Assert.Equal(480, play.player.position.X);
        }

        [Fact]
        public void Falling_GravityAddsHalfAFrameUpToEightAndATileAboveStopsTheRise()
        {
            using var play = new Play();
            play.HoldOffAnvils();
            // Play starts without Begin, so the player is in the air from y 0 and gravity applies
            // each frame.
            play.Frames(1, Keys.Z);
            play.Frames(1);
            Assert.Equal(0.5f, play.player.velocity.Y);
            // After 20 frames 0.5 a frame would reach 10, but the speed stops at 8.
            play.Frames(19);
            Assert.Equal(8, play.player.velocity.Y);

            play.Frames(60);
            // The tile's bottom is at 432, 16 pixels above the head of a player resting at 448.
            Game1.tiles.Add(new Tile { position = new Vector2(0, 400) });
            play.Frames(1, Keys.Z);
            play.Frames(2);
            // Without the tile, two more frames of a jump would carry the player well above 432.5.
            Assert.Equal(432.5f, play.player.position.Y);
        }

        [Fact]
        public void Anvils_StackFlushOnTheAnvilBelow()
        {
            using var play = new Play();
            play.HoldOffAnvils();
            play.Begin();
            Play.Anvil(100, 448);
            // The top anvil overlaps the lower one from x 120 to 132, so it lands on it rather
            // than on the grass.
            var top = Play.Anvil(120, 300);

            play.Frames(40);

            // 416 is 448 − 32, flush with the lower anvil's top.
            Assert.Equal(416, top.position.Y);
            Assert.True(top.landed);
        }

        [Fact]
        public void Spawner_TurnsAtTheEdgesOfTheView()
        {
            using var play = new Play();
            play.Begin();
            var spawner = play.game.spawner;

            // Past the right edge the spawner turns and moves 2 left; below 0 it turns and moves 2
            // right.
            spawner.position.X = 433;
            play.Frames(1);
            Assert.Equal(431, spawner.position.X);
            spawner.position.X = -1;
            play.Frames(1);
            Assert.Equal(1, spawner.position.X);
        }

        [Fact]
        public void Slash_NeedsAFreshPressAfterTheCooldownFacesEitherWayAndSparesFloorBlocks()
        {
            using var play = new Play();
            play.HoldOffAnvils();
            play.Begin();
            // A plain Tile in front survives the slash, unlike an anvil.
            var block = new Tile { position = new Vector2(26, 448) };
            Game1.tiles.Add(block);
            play.Frames(1, Keys.X);
            Assert.Contains(block, Game1.tiles);

            Game1.tiles.Remove(block);
            var anvil = Play.Anvil(26, 448);
            play.Frames(1);
            // This press is fresh but still inside the cooldown from the slash on the earlier
            // frame.
            play.Frames(1, Keys.X);
            Assert.Contains(anvil, Game1.tiles);
            // Holding X is not a fresh press, so the anvil still survives.
            play.Frames(25, Keys.X);
            Assert.Contains(anvil, Game1.tiles);

            play.Frames(1, Keys.Left);
            // The new anvil lies in front of a player now facing left.
            var behind = Play.Anvil(play.player.position.X - 33, 448);
            play.Frames(1, Keys.X);
            Assert.DoesNotContain(behind, Game1.tiles);
            Assert.Contains(anvil, Game1.tiles);
        }

        [Fact]
        public void Explosion_RemovesEveryTileInItsAreaThenGoes()
        {
            using var play = new Play();
            play.HoldOffAnvils();
            play.Begin();
            var area = new Rectangle(200, 470, 48, 48);
            Game1.exps.Add(new Explosion { position = new Vector2(area.X, area.Y) });

            // The explosion lasts ten frames and is gone on the eleventh.
            play.Frames(10);
            Assert.Single(Game1.exps);
            play.Frames(1);

            Assert.Empty(Game1.exps);
            // Four of the 180 tiles fall inside the area.
            Assert.Equal(176, Game1.tiles.Count);
            Assert.DoesNotContain(Game1.tiles, t => area.Intersects(new Rectangle((int)t.position.X, (int)t.position.Y, 32, 32)));
            // The area is away from the player, so the run goes on.
            Assert.Equal(0, Game1.GAME_STATE);
        }

        [Fact]
        public void Crushed_NotByAnAnvilThatHasLandedAboveTheHead()
        {
            using var play = new Play();
            play.HoldOffAnvils();
            play.Begin();
            play.Frames(10, Keys.Right);
            Play.Anvil(-40, 448);
            // This anvil overlaps the one at −40 from −10 to −8, so it rests on it at 416 and
            // hangs over x 0.
            var overhang = Play.Anvil(-10, 416);
            play.Frames(1);

            // Ten frames left bring the player from 30 to 0, under the landed anvil's overhang.
            play.Frames(10, Keys.Left);

            Assert.Equal(0, play.player.position.X);
            Assert.True(overhang.landed);
            Assert.Equal(0, Game1.GAME_STATE);
        }
    }
}
