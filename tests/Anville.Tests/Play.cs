using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

// Game1 keeps its world in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Anville.Tests
{
    /// <summary>
    /// A real Game1, made as Program makes it, stepped one frame at a time with RunOneFrame; keys
    /// go into the list that MonoGame's Keyboard.GetState reads.
    /// </summary>
    public sealed class Play : IDisposable
    {
        static readonly FieldInfo keysField = typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static);
        static readonly FieldInfo soundStateField = typeof(SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
        static readonly FieldInfo disposeContextsField = typeof(GraphicsDevice).GetField("_disposeContexts", BindingFlags.NonPublic | BindingFlags.Static);

        public readonly Game1 game;

        public Play()
        {
            Game1.tiles.Clear();
            Game1.bombs.Clear();
            Game1.exps.Clear();
            Game1.GAME_STATE = 2;
            Game1.height = 0;
            Game1.highscore = 0;
            Game1.screenpos = Vector2.Zero;
            Game1.random = new Random(1); // where the anvils fall
            // One Update and one Draw per frame, however long a frame takes here.
            game = new Game1 { IsFixedTimeStep = false };
            Frames(1);
        }

        public Player player => game.player;

        /// <summary>Keeps the spawner from dropping anvils, so only the test's own anvils fall.</summary>
        public void HoldOffAnvils()
        {
            game.spawner.spawnInterval = int.MaxValue;
        }

        public static Anvil Anvil(float x, float y)
        {
            var anvil = new Anvil { position = new Vector2(x, y) };
            Game1.tiles.Add(anvil);
            return anvil;
        }

        /// <summary>Runs n frames holding exactly the given keys.</summary>
        public void Frames(int n, params Keys[] keys)
        {
            var held = (List<Keys>)keysField.GetValue(null);
            held.Clear();
            held.AddRange(keys);
            for (int i = 0; i < n; i++)
            {
                game.RunOneFrame();
            }
        }

        /// <summary>From the title, a fresh Z starts play; then the player falls onto the grass.</summary>
        public void Begin()
        {
            Frames(1, Keys.Z);
            Frames(80);
        }

        public void Dispose()
        {
            game.Dispose();
            // A disposed game has shut SDL and OpenAL down, yet leaves the sound system marked as
            // started and its GL context queued for deletion: reset both for the next test's game.
            soundStateField.SetValue(null, Enum.ToObject(soundStateField.FieldType, 0));
            ((List<IntPtr>)disposeContextsField.GetValue(null)).Clear();
        }
    }
}
