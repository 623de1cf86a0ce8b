/*
 * The secret bee level (Level_Bee_01_f) and the letter that puts its trigger into a level.
 */
namespace Example
{
    public static class BeeScene
    {
        public static void Build() { }

        /// <summary>Builds the bee trigger's letter; false for any other letter.</summary>
        public static bool BuildLetter(LevelContext ctx, char c, int x, int z) { return false; }
    }
}
