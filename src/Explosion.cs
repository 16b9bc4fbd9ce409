/*
 * Short-lived blast that removes every tile overlapping its 48x48 area on each frame it updates,
 * and deletes itself once its timer reaches 10.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Anville
{
    public class Explosion
    {
        public Vector2 position;
        int timer;
        public void Update()
        {
            if(timer < 10)
            {
                timer += 1;
            }
            else
            {
                Game1.exps.Remove(this);
            }

            // Walks backwards so that removing a tile doesn't skip the one after it.
            for(int i = Game1.tiles.Count - 1; i >= 0; i--)
            {
                Tile t = Game1.tiles[i];
                if (position.X + 48 > t.position.X && position.X < t.position.X + 32 && position.Y + 48 > t.position.Y && position.Y < t.position.Y + 32)
                {
                    Game1.tiles.Remove(t);
                }
            }
        }
    }
}
