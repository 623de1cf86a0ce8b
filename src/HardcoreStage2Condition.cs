/*
 * Shows this object once the best run of checkAgainstStage meets that stage's first condition, and
 * activates the gate only once it meets the second.
 */
using UnityEngine;

public class HardcoreStage2Condition : MonoBehaviour
{

    public GameObject gate;
    public int checkAgainstStage;

    // Use this for initialization
    void Start()
    {
        this.gameObject.SetActive(
            PermaDeathManager.Get().GetBestRun(checkAgainstStage) >= PermadeathData.ConditionFor(checkAgainstStage, 1));

        if (PermaDeathManager.Get().GetBestRun(checkAgainstStage) >= PermadeathData.ConditionFor(checkAgainstStage, 2))
        {
            gate.SetActive(true);
        }
        else
        {
            gate.SetActive(false);
        }
    }
}
