/*
 * The menu screens: LevelSelectNew, SettingsScene, AboutScene, RateScene and the stats screen.
 */
namespace Example
{
    public static class Screens
    {
        public static void LevelSelect() { }
        public static void Settings() { }
        public static void About() { }
        public static void Rate() { }
        public static void Stats() { }
    }
}
