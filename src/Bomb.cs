/*
 * Bomb that falls 8 pixels per frame onto tiles. On its 201st update it adds an Explosion to
 * Game1.exps and removes itself from Game1.bombs.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Anville
{
    public class Bomb
    {
        public Vector2 position;

        private int timer;

        public void Update()
        {
            if (timer < 200)
            {
                timer += 1;
            }
            else
            {
                timer = 0;
                Explosion ex = new Explosion();
                // Shifting by 16 centres the 48x48 explosion on the 16x16 bomb.
                ex.position = position + new Vector2(-16, -16);
                Game1.exps.Add(ex);
                // Because the bomb removes itself during its own update, Game1 walks the bombs
                // list from the end.
                Game1.bombs.Remove(this);
                Game1.explosion.Play();
            }

            if (CheckTile(position.X, position.Y + 16, 16, 1) == null)
            {
                position.Y += 8;
            }
        }
        public Tile CheckTile(float xx, float yy, float w = 16, float h = 16)
        {
            for (int i = 0; i < Game1.tiles.Count; i++)
            {
                Tile t = Game1.tiles[i];
                if (xx + w > t.position.X && xx < t.position.X + 32 && yy + h > t.position.Y && yy < t.position.Y + 32)
                {
                    return t;
                }
            }
            return null;
        }
    }
}
