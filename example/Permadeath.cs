/*
 * The permadeath area of the start scene.
 */
using UnityEngine;

namespace Example
{
    public static class Permadeath
    {
        /// <summary>Adds the permadeath area to the start scene's floor and canvas.</summary>
        public static void BuildArea(Transform floor, GameObject player, Transform canvas) { }
    }
}
