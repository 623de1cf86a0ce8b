/*
 * The invaders level, the two level generators, the wheel example, and the decorations added to
 * the start scene (level 0 here) and the levels.
 */
using UnityEngine;

namespace Example
{
    public static class Extras
    {
        public static void Invaders() { }
        public static void Generator() { }
        public static void Enumerator() { }
        public static void Wheel() { }

        /// <summary>Adds the decorations of a level (0: the start scene).</summary>
        public static void Decorate(int level, GameObject player) { }
    }
}
