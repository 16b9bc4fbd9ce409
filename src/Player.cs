/*
 * Player controlled by the arrow keys, Z and X. Each frame it moves sideways if the way is clear,
 * wraps at the screen edges, applies gravity or lands and jumps, slices an anvil ahead, checks for
 * being crushed or blasted, and advances its cooldown and walk animation. Velocity is added to
 * position only at the end, so every collision test uses the position from before this frame's
 * vertical move.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Anville
{
    public class Player
    {
        public Player()
        {
            index = new Vector2(0, 32);
        }

        public Vector2 position;

        public Vector2 velocity;

        /// <summary>
        /// Top-left of the current frame in the sprite sheet: row 32, with the column stepped by
        /// 24.
        /// </summary>
        public Vector2 index;

        public int direction = 1;
        
        public SpriteEffects fx;

        public bool walking;

        int animationSpeed = 5;

        int animationTimer;

        public bool canAttack = true;

        bool lastX;

        int attackTimer;

        public bool attacking;
        public void Update()
        {
            walking = false;

            // The 24x32 box is tested at the shifted position, so any overlap blocks the step.
            if(Keyboard.GetState(PlayerIndex.One).IsKeyDown(Keys.Right) && CheckTile(position.X + 3, position.Y) == null)
            {
                position.X += 3;
                direction = 1;
                fx = SpriteEffects.None;
                walking = true;
            }
            else if (Keyboard.GetState(PlayerIndex.One).IsKeyDown(Keys.Left) && CheckTile(position.X - 3, position.Y) == null)
            {
                position.X -= 3;
                direction = -1;
                fx = SpriteEffects.FlipHorizontally;
                walking = true;
            }

            // Leaving past 480 reappears at -32, and leaving past -32 reappears at 480.
            if(position.X > 480)
            {
                position.X = -32;
            }
            if (position.X < -32)
            {
                position.X = 480;
            }

            // A 24x1 strip just under the feet; at Y=448 it spans 480 to 481 and hits the grass.
            if (CheckTile(position.X, position.Y + 32, 24, 1) == null)
            {
                // Gravity adds 0.5 per frame while speed is below 8, so the fall speed tops out at
                // 8.
                if(velocity.Y < 8)
                {
                    velocity.Y += 0.5f;
                }
            }
            else
            {
                // Snaps onto the tile top only while moving down; resting with zero velocity keeps
                // the current position.
                if (velocity.Y > 0)
                {
                    position.Y = CheckTile(position.X, position.Y + 32, 24, 1).position.Y - 32;
                }
                velocity.Y = 0;

                // Z is read as held, not freshly pressed, so holding it bounces on every landing.
                if(Keyboard.GetState(PlayerIndex.One).IsKeyDown(Keys.Z))
                {
                    velocity.Y = -8;
                    Game1.jump.Play();
                }
            }

            // X must be newly pressed and the cooldown over; the probe is an 8x32 strip ahead,
            // starting at X+32 when facing right and X-8 when facing left.
            if(lastX == false)
            {
                if(Keyboard.GetState(PlayerIndex.One).IsKeyDown(Keys.X) && canAttack == true)
                {
                    canAttack = false;
                    Game1.slice.Play();
                    attacking = true;
                    Tile tile = null;
                    if (direction == 1)
                    {
                        tile = CheckTile(position.X + 32, position.Y, 8, 32);
                    }
                    else
                    {
                        tile = CheckTile(position.X - 8, position.Y, 8, 32);
                    }

                    if (tile != null)
                    {
                        // Only anvils can be sliced; floor tiles are left in place.
                        if (tile.type == 10)
                        {
                            Game1.tiles.Remove(tile);
                        }
                    }
                }
            }

            // A 1-pixel strip above the head stops upward motion, and an anvil there that is still
            // falling ends the game.
            if(CheckTile(position.X, position.Y - 1, 24, 1) != null)
            {
                if(velocity.Y < 0)
                {
                    velocity.Y = 0;
                }

                if(CheckTile(position.X, position.Y - 1, 24, 1).type == 10)
                {
                    Anvil a = (Anvil)CheckTile(position.X, position.Y - 1, 24, 1);
                    if(a.falling == true)
                    {
                        Game1.GAME_STATE = 1;
                    }
                }
            }

            for(int i = 0; i < Game1.exps.Count; i++)
            {
                
                // Compares the blast's 48x48 box with a 32x32 player box; any overlap ends the
                // game.
                Rectangle box = new Rectangle((int)Game1.exps[i].position.X, (int)Game1.exps[i].position.Y, 48, 48);
                Rectangle box1 = new Rectangle((int)position.X, (int)position.Y, 32, 32);

                if (box.Intersects(box1) == true)
                {
                    Game1.GAME_STATE = 1;
                }
            }
            
            // attackTimer counts to 20 and resets on the next frame, so attacks are about 21
            // frames apart; the blade shows until the timer passes 5.
            if(canAttack == false && attackTimer < 20)
            {
                attackTimer += 1;
            }
            else if(canAttack == false)
            {
                attackTimer = 0;
                canAttack = true;
            }

            if(attackTimer > 5)
            {
                attacking = false;
            }

            // Every sixth frame, a walking player steps through columns 0, 24, 48 and 72 and
            // wraps; a standing player resets to 0.
            if(animationTimer < animationSpeed)
            {
                animationTimer += 1;
            }
            else
            {
                animationTimer = 0;
                if(walking == true)
                {
                    if(index.X < 72)
                    {
                        index.X += 24;
                    }
                    else
                    {
                        index.X = 0;
                    }
                }
                else
                {
                    index.X = 0;
                }
            }

            position += velocity;

            lastX = Keyboard.GetState(PlayerIndex.One).IsKeyDown(Keys.X);
        }

        /// <summary>
        /// Returns the first tile in list order whose 32x32 box overlaps the given box; edges that
        /// only touch don't count.
        /// </summary>
        public Tile CheckTile(float xx, float yy, float w = 24, float h = 32)
        {
            for(int i = 0; i < Game1.tiles.Count; i++)
            {
                Tile t = Game1.tiles[i];
                if(xx + w > t.position.X && xx < t.position.X + 32 && yy + h > t.position.Y && yy < t.position.Y + 32)
                {
                    return t;
                }
            }
            return null;
        }
    }
}
