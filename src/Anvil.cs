/*
 * Anvil tile that drops 5 pixels per frame until a tile lies directly beneath it, then snaps onto
 * that tile's top. It plays the landing sound once per landing. Player reads its falling flag to
 * decide whether it crushes the player.
 */
using Microsoft.Xna.Framework;

namespace Anville
{
    public class Anvil : Tile
    {
        public Anvil()
        {
            type = 10;
        }

        public bool landed;

        public bool falling = true;
        public void Update()
        {
            falling = false;
            // The 32x1 probe starts at the anvil's bottom edge, so its own box never matches. For
            // example, at Y=446 over a tile at 480 it misses and falls to 451, then hits and snaps
            // to 448.
            if (CheckTile(position.X, position.Y + 32, 32, 1) == null)
            {
                falling = true;
                landed = false;
                position.Y += 5;
            }
            else
            {
                if(!landed)
                {
                    Game1.land.Play();
                }
                landed = true;
                position.Y = CheckTile(position.X, position.Y + 32, 32, 1).position.Y - 32;
            }
        }

        public Tile CheckTile(float xx, float yy, float w = 24, float h = 32)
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
