/*
 * Holds star thresholds for unlocking eight stages as a persistent singleton and decides whether a
 * level may be played. A level number maps to a stage of ten levels, the saved star counts of
 * levels 1 to LevelOverall are summed, and the sum is compared with that stage's threshold.
 */
using UnityEngine;

public class LevelConditionManager : MonoBehaviour
{
    /// <summary>
    /// Has no initializer, so stage 1 needs 0 stars unless it is set in the Inspector.
    /// </summary>
    public int ConditionStage1;
    public int ConditionStage2 = 20;
    public int ConditionStage3 = 40;
    public int ConditionStage4 = 60;
    public int ConditionStage5 = 80;
    public int ConditionStage6 = 100;
    public int ConditionStage7 = 120;
    public int ConditionStage8 = 140;

    /// <summary>
    /// Number of levels whose saved stars IsStageUnlocked adds up.
    /// </summary>
    private int LevelOverall = 80;

    static LevelConditionManager instance;

    public static LevelConditionManager Get()
    {
        return instance;
    }

    void Awake()
    {
        // Get returns null until this Awake has run; DontDestroyOnLoad keeps the object across
        // scene loads.
        instance = this;
        DontDestroyOnLoad(transform.gameObject);
    }

    public int GetConditionForStage(int stage)
    {
        switch (stage)
        {
            case 1:
                return ConditionStage1;
            case 2:
                return ConditionStage2;
            case 3:
                return ConditionStage3;
            case 4:
                return ConditionStage4;
            case 5:
                return ConditionStage5;
            case 6:
                return ConditionStage6;
            case 7:
                return ConditionStage7;
            case 8:
                return ConditionStage8;
        }

        // Any stage outside 1 to 8 needs one star.
        return 1;
    }

    public bool IsStageUnlocked(int stage)
    {
        int collectedStars = 0;

        for (int i = 1; i < LevelOverall + 1; i++)
        {
            int stars = Game.Get().GetIntegerForKey(Game.STARS_FOR_LEVEL + "" + i);
            collectedStars += stars;
        }

        int condition = GetConditionForStage(stage);

       return collectedStars >= condition;
    }

    public bool CanContinue(int levelNumber)
    {
        int stage = GetStageForLevel(levelNumber);

        return IsStageUnlocked(stage);
    }

    public int GetStageForLevel(int level)
    {
        // Levels 1–10 give stage 1, 11–20 give stage 2, and so on: 25 gives mod 5, rest 20 and
        // stage 3, while 30 gives mod 0 and stage 3.
        int mod = level % 10;

        if (mod == 0)
        {
            int divRes10 = level / 10;

            return divRes10;
        }
        else
        {
            int rest = level - mod;
            int divRes10 = rest / 10;
            int stage = divRes10 + 1;

            return stage;
        }
    }

    public int GetLevelOverall()
    {
        return LevelOverall;
    }
}
