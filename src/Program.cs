#region Using Statements
using System;
using Microsoft.Xna.Framework;
#endregion

namespace Anville
{
    /// <summary>
    /// The main class.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Disposing the game releases graphics and content when Run returns.
            using (var game = new Game1())
                game.Run();
        }
    }
}
