/*
 * The levels file: each level is a header "level N STAR3 STAR2 COLOUR" followed by rows of letters
 * (the top row is the highest z, column = x). A build index without its own layout uses the file's
 * first layout. Lines starting with // are comments.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Example
{
    public class Level
    {
        public int Number, Star3, Star2;
        public string Colour;
        public List<string> Rows = new List<string>();
    }

    public class Levels
    {
        readonly List<Level> all = new List<Level>();

        public static Levels Load(string path)
        {
            Levels levels = new Levels();
            Level current = null;
            foreach (string raw in File.ReadAllLines(path))
            {
                string line = raw.TrimEnd();
                if (line.Length == 0 || line.StartsWith("//")) continue;
                string[] p = line.Split(' ');
                if (p[0] == "level")
                {
                    current = new Level { Number = int.Parse(p[1]), Star3 = int.Parse(p[2]), Star2 = int.Parse(p[3]), Colour = p.Length > 4 ? p[4] : "Yellow" };
                    levels.all.Add(current);
                }
                else if (current != null) current.Rows.Add(line);
            }
            return levels;
        }

        public Level For(int number) { return all.FirstOrDefault(l => l.Number == number) ?? all[0]; }
    }
}
