/*
 * The special cubes of the levels file (letters other than . # S F X E).
 */
using UnityEngine;

namespace Example
{
    public static class Cubes
    {
        /// <summary>Builds the field of a special letter; false when the letter is unknown.</summary>
        public static bool Build(LevelContext ctx, char c, int x, int z)
        {
            return false;
        }

        /// <summary>Joins what needs the whole board (portal pairs, gates).</summary>
        public static void Finish(LevelContext ctx)
        {
        }
    }
}
