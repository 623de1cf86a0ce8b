/*
 * Permadeath: entering the mode in the start scene's area, a run to its end, and the rules
 * PermaDeathManager and PermadeathData rest on.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PermadeathTests
{
    // Every level uses this layout; turned by HardcoreLevelMod, F lies +z of S, E -z and # +x.
    const string Levels = "level 1 1 2 Yellow\n.E\n#S\n.F\n";

    /// <summary>
    /// Seeds the star total on the new save: levels 1 to stars/3 get three stars each and level 80
    /// gets the remainder. So 160 gives 53 full levels (159) plus 1 on level 80, 159 gives 53 full
    /// levels and 0, and 190 gives 63 full levels plus 1.
    /// </summary>
    static Session Boot(int stars)
    {
        Session s = new Session(Levels);
        for (int i = 1; i <= stars / 3; i++) Game.Get().SetIntegerForKey(Game.STARS_FOR_LEVEL + i, 3);
        Game.Get().SetIntegerForKey(Game.STARS_FOR_LEVEL + 80, stars % 3);
        return s;
    }

    /// <summary>
    /// Turns space-separated directions into swipes, each followed by a half-second wait: +z
    /// becomes "swipe 120 120", +x "swipe 120 -120", -x "swipe -120 120" and -z "swipe -120 -120".
    /// The single swipes later in this file follow the same mapping.
    /// </summary>
    static string[] Walk(string moves)
    {
        return moves.Split(' ').SelectMany(m => new[] { "swipe " + (m == "+z" || m == "+x" ? "120" : "-120") + " " + (m == "+z" || m == "-x" ? "120" : "-120"), "wait 0.5" }).ToArray();
    }

    /// <summary>From the splash to stage pad 1, the mode switched.</summary>
    static void ToPadOne(Session s)
    {
        s.Run("tap", "wait 3");
        // The walk ends on stage pad 1, and the last second lets the mode switch settle before a
        // caller presses StartButton.
        s.Run(Walk("+z +z +z +z -x -x -x +z +z"));
        s.Run("wait 1");
    }

    static int Saved(string key) { return Game.Get().GetIntegerForKey(key); }

    [Fact]
    public void TheAreaOpensByStarsAndTheStagePadsSwitchTheMode()
    {
        // With 159 stars, one short of the next block's 160, the start scene's board is only x
        // 0..6, z 4..0.
        using (Session s = Boot(159))
            Assert.Contains("board (x 0..6, z 4..0)", s.Run("tap", "wait 1", "screen"));

        using (Session s = Boot(160))
        {
            s.Run("tap", "wait 3");
            s.Run(Walk("+z +z +z"));
            string shown = s.Run("screen");
            // With 160 stars, three +z steps reach an area showing only pad 1 and the gate G, and
            // the counter sets the total against 190.
            Assert.Contains("text StarsLeftText: \"160 / 190\"", shown);
            Assert.Contains("  1......\n  #......\n  #######\n  ...G...\n  ###@###\n", shown);
        }

        using (Session s = Boot(190))
        {
            // Stored results of 9 for stage 1 and 5 for stage 2; with 190 stars pads 1 to 3 all
            // appear, and the HUD canvas stays off until a pad is reached.
            Game.Get().SetIntegerForKey("pe_de_be_re_1", 9);
            Game.Get().SetIntegerForKey("pe_de_be_re_2", 5);
            string shown = s.Run("tap", "wait 3", "screen");
            Assert.Contains("  1.2.3..\n  #.#w...\n  #######\n  ...#...\n", shown);
            Assert.Contains("Canvas: enabled=False", s.Run("inspect TextCanvas"));

            // This walk ends on pad 2, which switches the mode to PERMADEATH with stage 2 chosen.
            s.Run(Walk("+z +z +z +z -x +z +z"));
            shown = s.Run("wait 1", "screen", "inspect HardcoreUI");
            Assert.Equal(GameModeManager.GameMode.PERMADEATH, GameModeManager.Get().CurrentMode());
            Assert.Equal(2, PermaDeathManager.Get().CurrentStage());
            Assert.Contains("background #DADADA", shown);
            Assert.Contains("text StageText: \"2\"", shown);
            // BestRunText shows one less than the stored result, so 5 reads 04. ConditionFor(2,1)
            // is 4 and ConditionFor(2,2) is 8, so only the first star is expected at full alpha.
            Assert.Contains("text BestRunText: \"04/12\"", shown);
            Assert.Contains("Canvas: enabled=True", shown);
            Assert.Equal(new[] { 1f, 0.2f, 0.2f }, new[] { "Star1", "Star2", "Star3" }.Select(n => GameObject.Find(n).GetComponent<UnityEngine.UI.Image>().color.a));
            Assert.Contains("button LevelSelectButton (cannot be pressed)", shown);
            Assert.DoesNotContain("LastLevelText", shown);
            // Reaching the pad has stored stage 2's order as level numbers joined by 's': twelve
            // distinct ones between 21 and 40, the bounds IndexRangeFor gives for stage 2.
            Assert.Equal(12, Game.Get().GetStringForKey("pe_de_ga_le_2").Split('s').Select(int.Parse).Where(n => n >= 21 && n <= 40).Distinct().Count());

            // Walking off the pad returns to DEFAULT mode, bringing back the normal background,
            // LastLevelText and a pressable LevelSelectButton, and hiding the HUD canvas.
            s.Run(Walk("-z -z +x -z"));
            shown = s.Run("wait 1", "screen", "inspect HardcoreUI");
            Assert.Equal(GameModeManager.GameMode.DEFAULT, GameModeManager.Get().CurrentMode());
            Assert.Contains("background #EEEEEE", shown);
            Assert.Contains("text LastLevelText", shown);
            Assert.Contains("button LevelSelectButton\n", shown);
            Assert.Contains("Canvas: enabled=False", shown);
            Assert.Equal(0, UnityEngine.Host.ExceptionCount);
        }
    }

    [Fact]
    public void ARunPlaysItsOrderUntilAFailAfterAMoveOrTheStagesLastLevel()
    {
        using (Session s = Boot(190))
        {
            ToPadOne(s);
            // Stage 1's order as stored on reaching the pad; order[0] is the level the run loads
            // first.
            int[] order = Game.Get().GetStringForKey("pe_de_ga_le_1").Split('s').Select(int.Parse).ToArray();
            // LevelText counts the run from 01 of 12, and neither a reload button nor level select
            // is offered.
            string shown = s.Run("click StartButton", "wait 4", "screen");
            Assert.Contains("== Level_" + order[0].ToString("00"), shown);
            Assert.Contains("text LevelText: \"01 / 12\"", shown);
            Assert.Contains("background #DADADA", shown);
            Assert.Contains("button BackButton", shown);
            Assert.DoesNotContain("ReloadButton", shown);
            Assert.DoesNotContain("button LevelSelectButton", shown);
            Assert.Contains("  F.\n  @#\n  E.\n", shown);
            Assert.Contains("== Level_" + order[0].ToString("00"), s.Run("key Escape", "wait 2", "screen"));  // no level select in a run

            // A +z swipe reaches F and finishes the level, so the next entry of the order loads
            // and the stored progress goes from 0 to 1.
            shown = s.Run("swipe 120 120", "wait 4", "screen");
            Assert.Contains("== Level_" + order[1].ToString("00"), shown);
            Assert.Contains("text LevelText: \"02 / 12\"", shown);
            Assert.Equal(1, Saved("pe_de_ga_pr_1"));

            // A +x swipe onto # brings up FailButton in place of BackButton and sets
            // pe_de_mo_do_1.
            shown = s.Run("swipe 120 -120", "wait 0.5", "screen");
            Assert.Contains("button FailButton", shown);
            Assert.DoesNotContain("BackButton", shown);
            Assert.True(Game.Get().GetBoolForKey("pe_de_mo_do_1"));

            // Failing with progress 1 stores 2 in both pe_de_la_tr_1 and pe_de_be_re_1, that is
            // progress plus one. It resets progress to 0 and stores a different order.
            s.Run("click FailButton", "wait 0.5");
            Assert.Equal(2, Saved("pe_de_la_tr_1"));
            Assert.Equal(2, Saved("pe_de_be_re_1"));
            Assert.Equal(0, Saved("pe_de_ga_pr_1"));
            Assert.NotEqual(string.Join("s", order), Game.Get().GetStringForKey("pe_de_ga_le_1"));
            order = Game.Get().GetStringForKey("pe_de_ga_le_1").Split('s').Select(int.Parse).ToArray();
            // As if the run had come to its last level.
            Game.Get().SetIntegerForKey("pe_de_ga_pr_1", 11);
            // The run has ended in the start scene with the player on pad 1's cell and BestRunText
            // at 01, the stored 2 less one.
            shown = s.Run("wait 3.5", "screen");
            Assert.Contains("== StartScene", shown);
            Assert.Contains("  @......\n  #..w...\n", shown);
            Assert.Contains("text BestRunText: \"01/12\"", shown);

            // Progress 11 makes the run start at the twelfth entry of the new order, order[11].
            shown = s.Run("click StartButton", "wait 4", "screen");
            Assert.Contains("== Level_" + order[11].ToString("00"), shown);
            Assert.Contains("text LevelText: \"12 / 12\"", shown);
            // Finishing the last level ends the run in the start scene: BestRunText reaches 12/12,
            // pad 2 now shows beside the player, and FinishedStageEffect exists.
            shown = s.Run("swipe 120 120", "wait 6", "screen");
            Assert.Contains("== StartScene", shown);
            Assert.Contains("  @.2....\n  #.#w...\n", shown);
            Assert.Contains("text BestRunText: \"12/12\"", shown);
            Assert.NotNull(GameObject.Find("FinishedStageEffect"));
            Assert.Equal(0, UnityEngine.Host.ExceptionCount);
        }
    }

    [Fact]
    public void ADeadlyWallInARunEndsItBackInTheStartScene()
    {
        using (Session s = Boot(190))
        {
            ToPadOne(s);
            // Starts the run and finishes its first level, so the walk below happens in the second
            // level of the order.
            s.Run("click StartButton", "wait 4", "swipe 120 120", "wait 4");
            string order = Game.Get().GetStringForKey("pe_de_ga_le_1");
            // From S, +x steps onto #, -x steps back and -z goes onto E. After the wait the run
            // has ended in the start scene with BestRunText 01/12 and a new stored order.
            s.Run(Walk("+x -x -z"));
            string shown = s.Run("wait 6", "screen");
            Assert.Contains("== StartScene", shown);
            Assert.Contains("  @......\n  #..w...\n", shown);
            Assert.Contains("text BestRunText: \"01/12\"", shown);
            Assert.NotEqual(order, Game.Get().GetStringForKey("pe_de_ga_le_1"));
            Assert.Equal(0, UnityEngine.Host.ExceptionCount);
        }
    }

    [Fact]
    public void TheRulesOfTheOrderTheResultsAndTheStageTables()
    {
        // Stage 2 spans levels 21 to 40, plays 12 of them, and its three stars need 4, 8 and 12.
        Assert.Equal(21, PermadeathData.IndexRangeFor(2, PermadeathData.FROM));
        Assert.Equal(40, PermadeathData.IndexRangeFor(2, PermadeathData.TO));
        Assert.Equal(12, PermadeathData.LevelCountFor(2));
        Assert.Equal(new[] { 4, 8, 12 }, new[] { 1, 2, 3 }.Select(stars => PermadeathData.ConditionFor(2, stars)));
        // Stages outside the tables give 0, as ConditionFor for stage 5 and IndexRangeFor for
        // stage 0 show.
        Assert.Equal(0, PermadeathData.ConditionFor(5, 1));
        Assert.Equal(0, PermadeathData.IndexRangeFor(0, PermadeathData.TO));

        using (Session s = new Session(Levels))
        {
            // A fixed order with progress 1, so GetNextLevel returns the second entry, 33, and
            // GetCurrentIndex reports 2.
            Game.Get().SetStringForKey("pe_de_ga_le_2", "21s33s40s22s23s24s25s26s27s28s29s30");
            Game.Get().SetIntegerForKey("pe_de_ga_pr_2", 1);
            Game.Get().SetIntegerForKey("pe_de_be_re_2", 5);
            PermaDeathManager.SetStage(2);
            PermaDeathManager m = PermaDeathManager.Get();
            Assert.Equal(33, m.GetNextLevel());
            Assert.Equal(2, m.GetCurrentIndex());

            // Finishing a level other than the expected one returns false, logs the warning and
            // leaves progress at 1. Finishing 33 moves progress to 2 and the next level to 40.
            Assert.False(m.FinishedLevel(21));
            Assert.Contains("WRONG Level finished in PermadeathMode", s.Log);
            Assert.Equal(1, Saved("pe_de_ga_pr_2"));
            Assert.True(m.FinishedLevel(33));
            Assert.Equal(40, m.GetNextLevel());
            Assert.Equal(2, Saved("pe_de_ga_pr_2"));

            // SaveResult stores progress plus one in pe_de_la_tr_2 (2 + 1 = 3) and raises
            // pe_de_be_re_2 only when that is higher. Here 3 leaves 5 in place, while three more
            // finished levels bring progress to 5 and the best to 6.
            m.SaveResult();
            Assert.Equal(3, Saved("pe_de_la_tr_2"));
            Assert.Equal(5, Saved("pe_de_be_re_2"));
            foreach (int level in new[] { 40, 22, 23 }) m.FinishedLevel(level);
            m.SaveResult();
            Assert.Equal(6, Saved("pe_de_be_re_2"));

            // A move done, then the app closes: the next start ends that run and makes a new order.
            m.MoveDone();
            // After the restart the order is twelve new distinct levels in 21..40, progress is 0,
            // pe_de_la_tr_2 stays 6 and pe_de_mo_do_2 is cleared.
            s.Restart();
            PermaDeathManager.SetStage(2);
            string order = Game.Get().GetStringForKey("pe_de_ga_le_2");
            Assert.NotEqual("21s33s40s22s23s24s25s26s27s28s29s30", order);
            Assert.Equal(12, order.Split('s').Select(int.Parse).Where(n => n >= 21 && n <= 40).Distinct().Count());
            Assert.Equal(0, Saved("pe_de_ga_pr_2"));
            Assert.Equal(6, Saved("pe_de_la_tr_2"));
            Assert.False(Game.Get().GetBoolForKey("pe_de_mo_do_2"));

            // A restart with no move done keeps the stored order, so the next level is its first
            // entry.
            s.Restart();
            PermaDeathManager.SetStage(2);
            Assert.Equal(int.Parse(order.Split('s')[0]), PermaDeathManager.Get().GetNextLevel());
        }
    }
}
