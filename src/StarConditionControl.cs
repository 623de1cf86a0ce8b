/*
 * Stores two per-level numbers, star3 and star2, exposed through getters.
 */
using UnityEngine;

public class StarConditionControl : MonoBehaviour
{

  public int star3;
  public int star2;

  public int getStar3()
  {
    return star3;
  }

  public int getStar2()
  {
    return star2;
  }
}
