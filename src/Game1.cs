/*
 * Runs the game loop, with GAME_STATE choosing between play, the game-over screen and the title
 * screen; a fresh press of Z leaves the title or game-over screen for play. During play the camera
 * follows the player, then the player, spawner, bombs, explosions and tiles update in that order.
 * They all share the static tiles, bombs and exps lists, which the other classes read and change
 * directly. Draw paints a fixed background and then either the world through a camera translation
 * or the text screens. The grass-and-block floor is built at load and rebuilt on each restart.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Anville
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        public static Texture2D sprite_sheet;
        Texture2D background;

        /// <summary>
        /// Shared world state: every class's CheckTile scans this list in order, and anvils join it
        /// as Tile entries with type 10.
        /// </summary>
        public static List<Tile> tiles = new List<Tile>();
        public static List<Bomb> bombs = new List<Bomb>();
        public static List<Explosion> exps = new List<Explosion>();

        /// <summary>
        /// Camera offset, applied as a translation in Draw; only Y is ever changed.
        /// </summary>
        public static Vector2 screenpos = Vector2.Zero;

        public Player player = new Player();

        public Spawner spawner = new Spawner();

        public SpriteFont spriteFont;

        bool lastZ;

        public static SoundEffect slice;
        public static SoundEffect explosion;
        public static SoundEffect jump;
        public static SoundEffect land;

        /// <summary>
        /// 0 plays, 1 shows the game-over text and 2 shows the title text; Player sets 1 when
        /// crushed or caught in a blast.
        /// </summary>
        public static int GAME_STATE = 2;

        /// <summary>
        /// Current score: pixels climbed above the position of standing on the floor.
        /// </summary>
        public static int height = 0;

        public static Random random = new Random();

        /// <summary>
        /// Kept across restarts, because a restart resets only the lists and a few player and
        /// spawner values.
        /// </summary>
        public static int highscore = 0;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
        }

        protected override void Initialize()
        {

            // 480x640 window; the spawner's turning point and the camera's 320 offset are based on
            // these sizes.
            graphics.PreferredBackBufferWidth = 480;
            graphics.PreferredBackBufferHeight = 640;
            graphics.ApplyChanges();

            base.Initialize();
        }

        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);

            sprite_sheet = Content.Load<Texture2D>("anville");
            spriteFont = Content.Load<SpriteFont>("spritefont");

            background = Content.Load<Texture2D>("background");

            slice = Content.Load<SoundEffect>("slice");
            jump = Content.Load<SoundEffect>("jump");
            explosion = Content.Load<SoundEffect>("explosion");
            land = Content.Load<SoundEffect>("land");

            // Builds 18 columns from x=-32 to 512 and 10 rows from y=480 down to 768; only the top
            // row at y=480 is grass.
            for (int x = -1; x < 17; x++) // create floor
            {
                for (int y = 15; y < 25; y++)
                {
                    Tile t = new Tile();
                    t.position = new Vector2(x * 32, y * 32);
                    t.type = 0; // type 0 = basic block

                    if (y == 15)
                    {
                        t.type = 1; // type 1 = top of the grass
                    }

                    tiles.Add(t);
                }
            }
        }

        protected override void UnloadContent()
        {
        }

        protected override void Update(GameTime gameTime)
        {
            KeyboardState ks = Keyboard.GetState();
            if (ks.IsKeyDown(Keys.Escape))
            {
                this.Exit();
            }

            if(GAME_STATE == 0)
            {
                // Keeps the player 320 pixels from the top of the 640-high view; for example,
                // player Y=448 gives screenpos.Y=-128.
                screenpos.Y = -(player.position.Y - 320);
                // Keeps the spawner at the top edge of the view, so anvils drop in from just below
                // it.
                spawner.position.Y = -screenpos.Y;

                player.Update();
                spawner.Update();
                // Bombs and explosions remove themselves from their own lists while updating, so
                // both loops run from the end.
                for(int n = bombs.Count - 1; n >= 0; n--)
                {
                    bombs[n].Update();
                }
                for (int n = exps.Count - 1; n >= 0; n--)
                {
                    exps[n].Update();
                }
                for (int n = 0; n < tiles.Count; n++)
                {
                    // Tile.Update is not virtual, so an anvil must be cast for Anvil.Update to
                    // run; every type 10 tile is assumed to be an Anvil.
                    if (tiles[n].type != 10)
                    {
                        tiles[n].Update();
                    }
                    else
                    {
                        Anvil a = (Anvil)tiles[n];
                        a.Update();
                    }
                }
                // Standing on the grass puts the player at Y=448, which gives 0; each pixel higher
                // adds one, so Y=320 gives 128.
                height = (int)Math.Round(448 - player.position.Y);
                if(height > highscore)
                {
                    highscore = height;
                }
            }
            else if(GAME_STATE == 1)
            {
                KeyboardState keyboard = Keyboard.GetState(PlayerIndex.One);
                // Requires a fresh press, so holding Z from a jump at the moment of death doesn't
                // restart at once.
                if(keyboard.IsKeyDown(Keys.Z) && lastZ == false)
                {
                    GAME_STATE = 0;
                    // The player drops from the origin onto the rebuilt grass, and spawner speed
                    // and interval go back to their starting values.
                    player.position = Vector2.Zero;
                    spawner.speed = 2;
                    spawner.spawnInterval = 50;

                    tiles.Clear();
                    bombs.Clear();
                    exps.Clear();

                    for (int x = -1; x < 17; x++) // create floor
                    {
                        for (int y = 15; y < 25; y++)
                        {
                            Tile t = new Tile();
                            t.position = new Vector2(x * 32, y * 32);
                            t.type = 0; // type 0 = basic block

                            if (y == 15)
                            {
                                t.type = 1; // type 1 = top of the grass
                            }

                            tiles.Add(t);
                        }
                    }
                }
            }
            else if (GAME_STATE == 2)
            {
                KeyboardState keyboard = Keyboard.GetState(PlayerIndex.One);
                if (keyboard.IsKeyDown(Keys.Z) && lastZ == false)
                {
                    GAME_STATE = 0;
                }
            }

            // Recorded after every state so the next frame can tell a new press from a held key.
            lastZ = Keyboard.GetState(PlayerIndex.One).IsKeyDown(Keys.Z);

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {

            GraphicsDevice.Clear(Color.CornflowerBlue);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            // Drawn in its own batch without the camera, so the background stays fixed while the
            // world scrolls.
            spriteBatch.Draw(background, Vector2.Zero, Color.White);

            spriteBatch.End();

            if (GAME_STATE == 0)
            {
       
                // The translation turns world coordinates into screen coordinates; PointClamp
                // samples the nearest texel.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend, SamplerState.PointClamp, DepthStencilState.Default, RasterizerState.CullNone, null, Matrix.CreateTranslation(screenpos.X, screenpos.Y, 0));

                spriteBatch.Draw(sprite_sheet, player.position, new Rectangle((int)player.index.X, (int)player.index.Y, 24, 32), Color.White, 0, Vector2.Zero, 1, player.fx, 0);

                // The 16-wide blade is placed at the player's right edge (24) when facing right,
                // or 16 pixels to the left and flipped when facing left.
                if (player.attacking)
                {
                    if (player.direction == 1)
                    {
                        spriteBatch.Draw(sprite_sheet, player.position + new Vector2(24, 0), new Rectangle(48, 64, 16, 32), Color.White, 0, Vector2.Zero, 1, SpriteEffects.None, 0);
                    }
                    else
                    {
                        spriteBatch.Draw(sprite_sheet, player.position - new Vector2(16, 0), new Rectangle(48, 64, 16, 32), Color.White, 0, Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0);
                    }
                }

                spriteBatch.Draw(sprite_sheet, spawner.position, new Rectangle(0, 64, 48, 32), Color.White);

                for(int n = 0; n < bombs.Count; n++)
                {
                    spriteBatch.Draw(sprite_sheet, bombs[n].position, new Rectangle(64, 64, 16, 16), Color.White);
                }
                for (int n = 0; n < exps.Count; n++)
                {
                    spriteBatch.Draw(sprite_sheet, exps[n].position, new Rectangle(96, 0, 48, 48), Color.White);
                }

                // Only types 0, 1 and 10 have a sprite region; tiles of any other type are not
                // drawn.
                for (int n = 0; n < tiles.Count; n++)
                {
                    if (tiles[n].type == 0)
                    {
                        spriteBatch.Draw(sprite_sheet, tiles[n].position, new Rectangle(0, 0, 32, 32), Color.White);
                    }
                    else if (tiles[n].type == 1)
                    {
                        spriteBatch.Draw(sprite_sheet, tiles[n].position, new Rectangle(32, 0, 32, 32), Color.White);
                    }
                    else if(tiles[n].type == 10)
                    {
                        spriteBatch.Draw(sprite_sheet, tiles[n].position, new Rectangle(64, 0, 32, 32), Color.White);
                    }
                }

                // Adding -screenpos.Y cancels the camera translation and pins the score to the top
                // of the screen.
                spriteBatch.DrawString(spriteFont, "SCORE: " + height, new Vector2(0, -screenpos.Y), Color.White);
                spriteBatch.End();
            }
            else if(GAME_STATE == 1)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                spriteBatch.DrawString(spriteFont, "GAME OVER, MAN!", new Vector2(160, 0), Color.White);
                spriteBatch.DrawString(spriteFont, "Press Z to restart...", new Vector2(128, 32), Color.White);
                spriteBatch.DrawString(spriteFont, "Score: " + height, new Vector2(96, 64), Color.White);
                spriteBatch.DrawString(spriteFont, "High Score: " + highscore, new Vector2(96, 96), Color.White);
                spriteBatch.End();
            }
            else if (GAME_STATE == 2)
            {
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                spriteBatch.DrawString(spriteFont, "   -ANVILLE-   ", new Vector2(160, 0), Color.White);
                spriteBatch.DrawString(spriteFont, "A game by Pixel Quill Games", new Vector2(32, 32), Color.White);
                spriteBatch.DrawString(spriteFont, "  Press Z to begin  ", new Vector2(128, 64), Color.White);
                spriteBatch.DrawString(spriteFont, "Get as high as possible!\nUse the arrow keys to move and z to jump.\nPress x to remove an anvil in front of you.\nDon't get crushed!", new Vector2(0, 128), Color.White);
                spriteBatch.End();
            }

            base.Draw(gameTime);
        }
    }
}
