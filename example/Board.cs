/*
 * The top-down board that `screen` prints for level-like scenes: each field object the builder
 * made is drawn with its letter at its rounded x/z (objects standing at y 1 over the ground win),
 * the player as @. Fields that were destroyed or hidden are gone from the board.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

namespace Example
{
    public static class Board
    {
        /// <summary>Field objects of the current scene and their letters, filled by the builders.</summary>
        public static readonly Dictionary<GameObject, char> Letters = new Dictionary<GameObject, char>();

        public static void Mark(GameObject go, char letter) { Letters[go] = letter; }

        public static string Draw()
        {
            List<KeyValuePair<GameObject, char>> live = Letters.Where(p => p.Key != null && p.Key.activeInHierarchy).ToList();
            if (live.Count == 0) return "";
            Dictionary<Tuple<int, int>, char> cells = new Dictionary<Tuple<int, int>, char>();
            foreach (KeyValuePair<GameObject, char> p in live.OrderBy(p => p.Key.transform.position.y))
            {
                Vector3 v = p.Key.transform.position;
                cells[Tuple.Create(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.z))] = p.Value;
            }
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (player != null)
                cells[Tuple.Create(Mathf.RoundToInt(player.transform.position.x), Mathf.RoundToInt(player.transform.position.z))] = '@';
            int minX = cells.Keys.Min(k => k.Item1), maxX = cells.Keys.Max(k => k.Item1);
            int minZ = cells.Keys.Min(k => k.Item2), maxZ = cells.Keys.Max(k => k.Item2);
            StringBuilder s = new StringBuilder("board (x " + minX + ".." + maxX + ", z " + maxZ + ".." + minZ + "):\n");
            for (int z = maxZ; z >= minZ; z--)
            {
                s.Append("  ");
                for (int x = minX; x <= maxX; x++)
                {
                    char c;
                    s.Append(cells.TryGetValue(Tuple.Create(x, z), out c) ? c : '.');
                }
                s.AppendLine();
            }
            return s.ToString();
        }
    }
}
