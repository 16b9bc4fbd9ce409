/*
 * Moves back and forth across the top of the view at speed pixels per frame. It drops an anvil
 * after every spawnInterval+1 frames at a random x, and a bomb below itself every 201 frames.
 */
using Microsoft.Xna.Framework;

namespace Anville
{
    public class Spawner
    {
        public Vector2 position;

        public int spawnTimer;
        public int spawnInterval = 50;

        public int bombTimer;


        public bool right = true;

        public int speed = 2;
        public void Update()
        {
            if(spawnTimer < spawnInterval)
            {
                spawnTimer += 1;
            }
            else
            {
                spawnTimer = 0;
                Anvil a = new Anvil();
                a.position = new Vector2(Game1.random.Next(0, 448), position.Y + 32);
                Game1.tiles.Add(a);
                // Next's upper bound is exclusive, so the next gap is 10 to 39 frames, and the
                // anvil x above ranges from 0 to 447.
                spawnInterval = Game1.random.Next(10, 40);
            }

            if (bombTimer < 200)
            {
                bombTimer += 1;
            }
            else
            {
                bombTimer = 0;
                Bomb bomb = new Bomb();
                bomb.position = position + new Vector2(16, 32);
                Game1.bombs.Add(bomb);
            }

            // Turns at 432 because its drawn sprite is 48 wide, which keeps it inside the
            // 480-pixel window.
            if (position.X > 432)
            {
                right = false;
            }
            else if (position.X < 0)
            {
                right = true;
            }

            if (right == true)
            {
                position.X += speed;
            }
            else
            {
                position.X -= speed;
            }
        }
    }
}
