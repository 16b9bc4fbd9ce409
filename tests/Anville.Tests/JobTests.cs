/*
 * Each test builds a Play, which resets Game1's static world and runs one frame, then drives the
 * real game frame by frame with held keys and asserts on the player, the spawner and the static
 * tile, bomb and explosion lists. Tests that want only their own anvils call HoldOffAnvils before
 * Begin, which presses Z on the title and waits 80 frames for the player to land. GAME_STATE reads
 * 2 on the title, 0 in play and 1 after a run ends.
 */
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Anville.Tests
{
    /// <summary>One test for each job of the game, played through the real Game1.</summary>
    public class JobTests
    {
        [Fact]
        public void Begin_TitleThenFreshZStartsPlayAndPlayerRestsOnGrass()
        {
            using var play = new Play();
            // With no key held, the state Play's constructor set stays on the title.
            play.Frames(3);
            Assert.Equal(2, Game1.GAME_STATE);

            play.Begin();

            Assert.Equal(0, Game1.GAME_STATE);
            // 448 is the player's resting Y on the grass.
            Assert.Equal(448, play.player.position.Y);
            Assert.Equal(0, Game1.height);
        }

        [Fact]
        public void Walk_ArrowsMoveThreePixelsAFrameAndTurnThePlayer()
        {
            using var play = new Play();
            play.Begin();

            // Ten frames at 3 pixels from x 0 give 30.
            play.Frames(10, Keys.Right);
            Assert.Equal(30, play.player.position.X);
            Assert.Equal(1, play.player.direction);

            play.Frames(4, Keys.Left);
            // Four frames back: 30 − 12 = 18.
            Assert.Equal(18, play.player.position.X);
            Assert.Equal(-1, play.player.direction);
            Assert.Equal(SpriteEffects.FlipHorizontally, play.player.fx);
        }

        [Fact]
        public void Jump_ZLiftsThePlayerAndGravityBringsItBackToRest()
        {
            using var play = new Play();
            play.HoldOffAnvils();
            play.Begin();

            play.Frames(1, Keys.Z);
            Assert.Equal(-8, play.player.velocity.Y);
            // The 17 frames from the jump rise by 8, 7.5, … down to 0, which is 68 pixels, so 448
            // − 68 = 380.
            play.Frames(16);
            Assert.Equal(380, play.player.position.Y);

            // Thirty more frames are enough to fall back and stop on the grass.
            play.Frames(30);
            Assert.Equal(448, play.player.position.Y);
            Assert.Equal(0, play.player.velocity.Y);
        }

        [Fact]
        public void Anvils_SpawnerDropsFallingAnvilsAndClimbingOneScores()
        {
            using var play = new Play();
            // A fresh Z starts play without Begin, so the spawner keeps its own interval and drops
            // anvils.
            play.Frames(1, Keys.Z);
            play.Frames(50);
            Assert.DoesNotContain(Game1.tiles, t => t is Anvil);

            play.Frames(1);
            var dropped = (Anvil)Assert.Single(Game1.tiles, t => t is Anvil);
            // A new anvil appears 32 below the spawner and has already fallen one 5-pixel step.
            Assert.Equal(play.game.spawner.position.Y + 32 + 5, dropped.position.Y);
            // The spawner rides at the top of the view, the negative of screenpos.Y.
            Assert.Equal(-Game1.screenpos.Y, play.game.spawner.position.Y);
            float y = dropped.position.Y;
            play.Frames(1);
            Assert.Equal(y + 5, dropped.position.Y);

            // Once on the grass, walk up to an anvil and jump onto it.
            play.HoldOffAnvils();
            // The dropped anvils are cleared so only the one placed below matters.
            Game1.tiles.RemoveAll(t => t is Anvil);
            play.Frames(30);
            Game1.highscore = 0; // forget the height of the fall from the spawn at y 0
            Play.Anvil(40, 448);
            // Ten frames right bring the player to x 30, beside the anvil at 40; the jump is then
            // taken while still walking right.
            play.Frames(10, Keys.Right);
            play.Frames(1, Keys.Right, Keys.Z);
            play.Frames(16, Keys.Right);
            play.Frames(20);
            // 416 is 448 − 32, the top of the anvil.
            Assert.Equal(416, play.player.position.Y);
            Assert.Equal(32, Game1.height);
            Assert.Equal(68, Game1.highscore);
            Assert.Equal(-96, Game1.screenpos.Y);
        }

        [Fact]
        public void Slash_FreshXRemovesTheAnvilInFront()
        {
            using var play = new Play();
            play.HoldOffAnvils();
            play.Begin();
            var anvil = Play.Anvil(26, 448);

            // The anvil at 26 overlaps the space just in front of a player at x 0 facing right.
            play.Frames(1, Keys.X);

            Assert.DoesNotContain(anvil, Game1.tiles);
            Assert.True(play.player.attacking);
        }

        [Fact]
        public void Bombs_DroppedEvery201FramesAndTheirBlastEndsTheRun()
        {
            using var play = new Play();
            play.HoldOffAnvils();
            play.Begin();
            play.Frames(120);
            Assert.Empty(Game1.bombs);

            play.Frames(1);
            var bomb = Assert.Single(Game1.bombs);
            float y = bomb.position.Y;
            int frames = 1;
            // Walking right until past the bomb counts frames from the one that dropped it, so the
            // next step keeps the total at 200.
            for (; play.player.position.X < bomb.position.X; frames++)
            {
                play.Frames(1, Keys.Right);
            }
            Assert.True(bomb.position.Y > y);

            play.Frames(200 - frames);
            Assert.Single(Game1.bombs);
            Assert.Equal(0, Game1.GAME_STATE);
            // On the 201st frame the bomb goes and leaves an explosion 16 pixels up and left of
            // it.
            play.Frames(1);
            Assert.Empty(Game1.bombs);
            Assert.Equal(bomb.position - new Vector2(16, 16), Assert.Single(Game1.exps).position);
            play.Frames(1);
            Assert.Equal(1, Game1.GAME_STATE);
        }

        [Fact]
        public void Crushed_FallingAnvilOnTheHeadEndsTheRun()
        {
            using var play = new Play();
            play.HoldOffAnvils();
            play.Begin();
            // The anvil starts right above the player's column and falls 5 pixels a frame onto a
            // player resting at 448.
            Play.Anvil(0, 300);

            play.Frames(20);
            Assert.Equal(0, Game1.GAME_STATE);
            play.Frames(10);
            Assert.Equal(1, Game1.GAME_STATE);
        }

        [Fact]
        public void Restart_FreshZOnGameOverStartsANewRunAndKeepsTheHighScore()
        {
            using var play = new Play();
            play.HoldOffAnvils();
            play.Begin();
            int highscore = Game1.highscore;
            // Speed and the extra bomb are changed here to show that the restart puts them back.
            play.game.spawner.speed = 4;
            Game1.bombs.Add(new Bomb());
            // A blast over the player and the grass as it jumps again, Z still held.
            Game1.exps.Add(new Explosion { position = new Vector2(0, 440) });
            // Both frames hold Z, so Z is not fresh again when the game-over screen appears.
            play.Frames(2, Keys.Z);
            Assert.Equal(1, Game1.GAME_STATE);
            // The blast has removed grass from the full 180 tiles.
            Assert.True(Game1.tiles.Count < 180);

            // One frame without Z makes the next press fresh.
            play.Frames(1);
            play.Frames(1, Keys.Z);

            Assert.Equal(0, Game1.GAME_STATE);
            Assert.Equal(Vector2.Zero, play.player.position);
            Assert.Equal(2, play.game.spawner.speed);
            Assert.Equal(50, play.game.spawner.spawnInterval);
            Assert.Equal(180, Game1.tiles.Count);
            // The new run lays 18 grass tiles along y 480.
            Assert.Equal(18, Game1.tiles.FindAll(t => t.type == 1 && t.position.Y == 480).Count);
            Assert.Empty(Game1.bombs);
            Assert.Empty(Game1.exps);
            Assert.Equal(highscore, Game1.highscore);
        }

        [Fact]
        public void Quit_EscapeEndsTheGame()
        {
            using var play = new Play();
            play.Frames(1, Keys.Escape);
            // Zero frames only clear the held keys, so Escape is no longer pressed.
            play.Frames(0);

            // Run returns at once when Escape has ended the game; else the guard ends it.
            bool guarded = false;
            // After five seconds the timer calls Exit, so a Run that does not return on its own
            // still ends and the assert then fails.
            using var guard = new Timer(_ => { guarded = true; play.game.Exit(); }, null, 5000, Timeout.Infinite);
            play.game.Run();
            Assert.False(guarded);
        }
    }
}
