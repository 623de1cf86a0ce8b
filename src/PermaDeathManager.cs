/*
 * Tracks a permadeath run. For each stage it keeps a shuffled list of levels, the index of the
 * next level, the last and best results and a move-done flag, all stored in Game under keys ending
 * in "_" plus the stage number, mirrored to the cloud and flushed after each change. SetStage
 * discards the singleton and builds a new one that loads that stage's data; Get alone builds an
 * instance without loading, so SetStage must run before anything uses LevelOrder. A move-done flag
 * found on load ends the run, records its result and deals a new order.
 */
using System.Collections.Generic;
using UnityEngine;

public class PermaDeathManager
{
    public static bool ShowGateInstant = false;

    private static string PERMADEATH_BEST_RESULT = "pe_de_be_re";
    private static string PERMADEATH_LAST_TRY = "pe_de_la_tr";
    private static string PERMADEATH_GAME_PROGRESS = "pe_de_ga_pr";
    private static string PERMADEATH_GAME = "pe_de_ga_le";
    private static string PERMADEATH_GAME_MOVE_DONE = "pe_de_mo_do";
    /// <summary>
    /// Static so it outlives the instance that SetStage throws away.
    /// </summary>
    private static int stage = 1;

    private static PermaDeathManager instance;
    private List<int> LevelOrder;
    private int indexOfNextLevel;
    private bool moveDone = false;
    private int lastResult;
    /// <summary>
    /// Stored as levels completed plus 1; GetBestRun subtracts the 1 again.
    /// </summary>
    private int bestResult = 1;

    private PermaDeathManager()
    {
        
    }

    public static PermaDeathManager Get()
    {
        if (instance == null)
        {
            instance = new PermaDeathManager();
        }
        return instance;
    }

    public static void SetStage(int s)
    {
        stage = s;
        instance = null;
        PermaDeathManager.Get().UpdateData();
    }

    private void UpdateData()
    {
        moveDone = Game.Get().GetBoolForKey(PERMADEATH_GAME_MOVE_DONE + "_" + stage, false);
        bestResult = Game.Get().GetIntegerForKey(PERMADEATH_BEST_RESULT + "_" + stage, 1);
        lastResult = Game.Get().GetIntegerForKey(PERMADEATH_LAST_TRY + "_" + stage, 0);

        if (LevelOrder == null)
        {
            string gameString = Game.Get().GetStringForKey(PERMADEATH_GAME + "_" + stage, string.Empty);

            // A stored order of 5 characters or fewer is treated as absent, and a fresh order is
            // generated.
            if (gameString.Length > 5)
            {
                LevelOrder = StringToGame(gameString);
                indexOfNextLevel = Game.Get().GetIntegerForKey(PERMADEATH_GAME_PROGRESS + "_" + stage, 0);
            }
            else
            {
                LevelOrder = GenerateNewPermaDeath();
                indexOfNextLevel = 0;
            }
        }

        if (moveDone)
        {
            // last death move was finished but app closed, so we generate new stuff
            ResetCurrentStage();
        }
    }

    /// <summary>
    /// Takes every level index in the stage's inclusive range, shuffles them and keeps the first
    /// LevelCountFor(stage), so a run has no repeats; e.g. range 11 to 20 with count 5 gives five
    /// distinct levels. It resets the index to 0 and saves the order and progress.
    /// </summary>
    private List<int> GenerateNewPermaDeath()
    {
        int minLevel = PermadeathData.IndexRangeFor(stage, PermadeathData.FROM);
        int maxLevel = PermadeathData.IndexRangeFor(stage, PermadeathData.TO);

        List<int> allLevels = new List<int>();
        for (int i = minLevel; i <= maxLevel; i++)
        {
            allLevels.Add(i);
        }
        allLevels = new List<int>(Utility.ShuffleArray<int>(allLevels.ToArray()));

        List<int> permadeath = new List<int>();
        permadeath.AddRange(allLevels.GetRange(0, PermadeathData.LevelCountFor(stage)));
        indexOfNextLevel = 0;

        string permaDeathString = GameToString(permadeath);
        Game.Get().SetStringForKey(PERMADEATH_GAME + "_" + stage, permaDeathString);
        Game.Get().SetIntegerForKey(PERMADEATH_GAME_PROGRESS + "_" + stage, 0);
        Game.Get().PushToCloud(PERMADEATH_GAME + "_" + stage, permaDeathString);
        Game.Get().PushToCloud(PERMADEATH_GAME_PROGRESS + "_" + stage, 0);
        Game.Get().flush();
        return permadeath;
    }

    public int GetNextLevel()
    {
        if (indexOfNextLevel < LevelOrder.Count)
        {
            return LevelOrder[indexOfNextLevel];
        }
        else
        {
            // made all levels of this stage --> main menu
            return 1;
        }
    }

    public int GetCurrentIndex()
    {
        return indexOfNextLevel + 1;
    }

    public bool FinishedLevel(int levelNumber)
    {
        // Only the level expected at the current index advances the run; any other number is
        // logged and leaves progress unchanged.
        if (levelNumber == LevelOrder[indexOfNextLevel])
        {
            indexOfNextLevel++;
            ResetMoveDone();
            Game.Get().SetIntegerForKey(PERMADEATH_GAME_PROGRESS + "_" + stage, indexOfNextLevel);
            Game.Get().PushToCloud(PERMADEATH_GAME_PROGRESS + "_" + stage, indexOfNextLevel);
            Game.Get().flush();
            return true;
        }
        else
        {
            Debug.LogError("WRONG Level finished in PermadeathMode");
            return false;
        }
    }

    public void ResetMoveDone()
    {
        moveDone = false;
        Game.Get().SetBoolForKey(PERMADEATH_GAME_MOVE_DONE + "_" + stage, false);
        Game.Get().PushToCloud(PERMADEATH_GAME_MOVE_DONE + "_" + stage, false);
        Game.Get().flush();
    }

    public void MoveDone()
    {
        if (!moveDone)
        {
            moveDone = true;
            Game.Get().SetBoolForKey(PERMADEATH_GAME_MOVE_DONE + "_" + stage, true);
            Game.Get().PushToCloud(PERMADEATH_GAME_MOVE_DONE + "_" + stage, true);
            Game.Get().flush();
        }
    }

    public void ResetCurrentStage()
    {
        // SaveResult must come first, since GenerateNewPermaDeath resets the index the result is
        // computed from.
        SaveResult();
        LevelOrder = GenerateNewPermaDeath();
        ResetMoveDone();
    }

    public void SaveResult()
    {
        // Levels completed plus 1, e.g. a death after clearing 3 levels stores 4; a tie with the
        // best also rewrites it.
        int result = indexOfNextLevel + 1;
        Game.Get().SetIntegerForKey(PERMADEATH_LAST_TRY + "_" + stage, result);
        Game.Get().PushToCloud(PERMADEATH_LAST_TRY + "_" + stage, result);

        if (result >= bestResult)
        {
            bestResult = result;
            Game.Get().SetIntegerForKey(PERMADEATH_BEST_RESULT + "_" + stage, bestResult);
            Game.Get().PushToCloud(PERMADEATH_BEST_RESULT + "_" + stage, bestResult);
        }

        Game.Get().flush();
    }

    private string GameToString(List<int> game)
    {
        string returnValue = string.Empty;
        // Joins with "s", e.g. [12, 5, 30] becomes "12s5s30"; game must not be empty.
        returnValue = string.Empty + game[0];

        for (int i = 1; i < game.Count; i++)
        {
            returnValue = returnValue + "s" + game[i];
        }

        return returnValue;
    }

    private List<int> StringToGame(string str)
    {
        List<int> list = new List<int>();

        string[] parts = str.Split('s');
        for (int i = 0; i < parts.Length; i++)
        {
            int num;
            // A part that fails to parse is added as 0.
            int.TryParse(parts[i], out num);
            list.Add(num);
        }

        return list;
    }

    public int GetBestRun(int pStage)
    {
        // Gives the levels completed in the best run, or 0 when none is stored.
        return Game.Get().GetIntegerForKey(PERMADEATH_BEST_RESULT + "_" + pStage, 1) - 1;
    }

    public int GetProgressFor(int pStage)
    {
        // Returns the stored next-level index as is, or 1 when none is stored.
        return Game.Get().GetIntegerForKey(PERMADEATH_GAME_PROGRESS + "_" + pStage, 1);
    }

    public int GetLastResultFor(int pStage)
    {
        return Game.Get().GetIntegerForKey(PERMADEATH_LAST_TRY + "_" + pStage, 1) - 1;
    }

    public void ResetLastTryFor(int pStage)
    {
        // Stores 1, so GetLastResultFor then reads 0.
        Game.Get().SetIntegerForKey(PERMADEATH_LAST_TRY + "_" + pStage, 1);
        Game.Get().PushToCloud(PERMADEATH_LAST_TRY + "_" + pStage, 1);
        Game.Get().flush();
    }

    public int LevelCount(int pStage)
    {
        return PermadeathData.LevelCountFor(pStage);
    }

    public bool IsStageFinished()
    {
        return indexOfNextLevel >= LevelOrder.Count;
    }

    public int CurrentStage()
    {
        return stage;
    }
}
