/*
 * Ends a level when the player activates this cube. It plays the finish sounds, flags the player's
 * Animator as Finished, rates the run in stars and, through two Invoke hops, hands over to the
 * menu. activate stores the star rating in starsThisTry and loadScene reads it back, so loadScene
 * must run after activate. In the default mode the level is marked finished and saved before the
 * finish UI is shown. In permadeath mode the result is saved and the next level loads straight
 * away.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinalCubeControl : Cube
{

    /// <summary>
    /// Looked up by tag once in Start. If no object carries the StarCondition tag, it stays null
    /// and no stars are computed or saved.
    /// </summary>
    private GameObject starConditionManager = null;

    void Start()
    {
        starConditionManager = GameObject.FindGameObjectWithTag("StarCondition");
    }

    private GameObject player;

    private int starsThisTry;

    public override bool activate(GameObject _player, Vector3 comingFrom)
    {
        MusicManagerControl.Get().PlayFinal();
        MusicManagerControl.Get().PlayCubeActivated();
        TriggerAnimation("Activate", true);
        player = _player;
        // Invoke calls methods by name, so renaming moveOut or loadScene silently stops the level
        // from ending.
        Invoke("moveOut", 1.25f);
        player.GetComponent<Animator>().SetBool("Finished", true);

        // save stars ...
        if (starConditionManager != null)
        {
            // Fewer moves earn more stars. With star3 = 10 and star2 = 14, 9 or 10 moves give 3
            // stars, 12 give 2 and 20 give 1, so every finish earns at least 1.
            int stars = 0;
            // three stars
            if (player.GetComponent<TouchControl>().getMovesDone() <= starConditionManager.GetComponent<StarConditionControl>().getStar3())
            {
                stars = 3;
            }
            else if (player.GetComponent<TouchControl>().getMovesDone() <= starConditionManager.GetComponent<StarConditionControl>().getStar2())
            {
                stars = 2;
            }
            else
            {
                stars = 1;
            }


            starsThisTry = stars;

            // only save them if our star count is higher then before...
            int starsBefore = Game.Get().GetIntegerForKey(
                                  Game.STARS_FOR_LEVEL + string.Empty + SceneManager.GetActiveScene().buildIndex,
                                  0
                              );

            // Keeps the best result. The value stored under STARS_FOR_LEVEL plus the unpadded
            // build index (index 7 gives suffix 7) is only ever raised, both locally and in the
            // cloud push.
            if (stars > starsBefore)
            {
                Game.Get().SetIntegerForKey(
                    Game.STARS_FOR_LEVEL + string.Empty + SceneManager.GetActiveScene().buildIndex,
                    stars
                );
                Game.Get().PushToCloud(
                    Game.STARS_FOR_LEVEL + string.Empty + SceneManager.GetActiveScene().buildIndex,
                    stars
                );
            }
        }
        return false;
    }

    public override void deactivate()
    {
    }

    public void moveOut()
    {
        Invoke("loadScene", 0f);
    }

    public void loadScene()
    {
        switch (GameModeManager.Get().CurrentMode())
        {

            case GameModeManager.GameMode.DEFAULT:
                // remember the last finished level
                Game.Get().SetBoolForKey(Game.LEVEL_FINISHED + SceneManager.GetActiveScene().buildIndex.ToString("000"), true);
                // push it to the cloud
                Game.Get().PushToCloud(Game.LEVEL_FINISHED + SceneManager.GetActiveScene().buildIndex.ToString("000"), true);
                // save remembered keys
                Game.Get().flush();

                // The finished-flag keys above pad the build index to three digits (7 becomes
                // 007), unlike the star key. A next index beyond the overall level count counts as
                // continuable; otherwise LevelConditionManager decides.
                int nextLevel = SceneManager.GetActiveScene().buildIndex + 1;
                bool canContinue = false;
                if (nextLevel > LevelConditionManager.Get().GetLevelOverall())
                {
                    // no other level available
                    canContinue = true;
                }
                else
                {
                    canContinue = LevelConditionManager.Get().CanContinue(nextLevel);
                }

                MenuControl.instance.ShowLevelFinishedUI(canContinue, starsThisTry);
                break;
            case GameModeManager.GameMode.PERMADEATH:
                // Save the finished level
                PermaDeathManager.Get().FinishedLevel(SceneManager.GetActiveScene().buildIndex);
                // Save the current result
                PermaDeathManager.Get().SaveResult();
                // Start next level with the correct scene...
                MenuControl.instance.LoadNextLevelDirect();
                break;

        }
    }
}
