using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PermadeathTests
{
    const string Levels = "level 1 1 2 Yellow\nE\nS\nF\n";

    static Session Boot(int stars)
    {
        Session s = new Session(Levels);
        for (int i = 1; i <= stars / 3; i++) Game.Get().SetIntegerForKey(Game.STARS_FOR_LEVEL + i, 3);
        return s;
    }

    [Fact]
    public void Explore()
    {
        using (Session s = Boot(192))
        {
            s.Run("tap", "wait 3", "screen");
            s.Run("swipe 120 120", "wait 0.5", "swipe 120 120", "wait 0.5", "swipe 120 120", "wait 0.5", "swipe 120 120", "wait 0.5", "screen");
            s.Run("swipe -120 120", "wait 0.5", "swipe -120 120", "wait 0.5", "swipe -120 120", "wait 0.5", "swipe 120 120", "wait 0.5", "swipe 120 120", "wait 2", "screen", "inspect HardcoreUI");
            s.Run("click StartButton", "wait 3", "screen", "inspect LevelContainer");
            s.Run("wait 1", "inspect Player", "swipe -120 -120", "inspect Player", "wait 0.1", "inspect Player", "wait 0.3", "inspect Player", "wait 4", "screen");
            File.WriteAllText("/tmp/pdx/log.txt", s.Log);
        }
    }
}
