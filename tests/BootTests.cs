/*
 * A new session starts on the splash scene lib, and one tap loads StartScene, whose menu labels
 * the last level "LEVEL 01" in a fresh save.
 */
using Xunit;

public class BootTests
{
    [Fact]
    public void TapOnTheSplashLoadsTheStartSceneWithTheMainMenu()
    {
        using (Session s = new Session())
        {
            Assert.Contains("== lib (0)", s.Run("screen"));
            string shown = s.Run("tap", "wait 1", "screen");
            Assert.Contains("== StartScene", shown);
            Assert.Contains("text LastLevelText: \"LEVEL 01\"", shown);
        }
    }
}
