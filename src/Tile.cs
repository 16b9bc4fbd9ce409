/*
 * Basic world block with a position and numeric type; Update does nothing.
 */
using Microsoft.Xna.Framework;

namespace Anville
{
    public class Tile
    {
        public Vector2 position;
        public int type; //0=block, 1=grass block, 10=anvil

        public void Update()
        {

        }
    }
}
