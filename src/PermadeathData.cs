/*
 * Static permadeath tables for stages 1 to 4: level index ranges, level counts and star
 * thresholds, looked up by stage number. Stage numbers outside 1 to 4 make ConditionFor and
 * IndexRangeFor return 0.
 */
using UnityEngine;

public static class PermadeathData {

	// range = {from, to}
	public static int FROM = 0;
	public static int TO = 1;
	public static int StarConditionVisible = 160;
	public static int StarConditionEnable = 190;

	public static int[] Stage1IndexRange = {1,20};
	public static int[] Stage2IndexRange = {21, 40};
	public static int[] Stage3IndexRange = {41, 60};
	public static int[] Stage4IndexRange = {61, 80};

	/// <summary>
	/// Must stay above the star-condition arrays, which read it, because static initializers run in
	/// textual order.
	/// </summary>
	public static int[] StageLevelCount = {12, 12, 12, 12 };

	/// <summary>
	/// With 12 levels, integer maths gives {12, 8, 4}: 12 * 2 = 24, 24 / 3 = 8, and 12 / 3 = 4.
	/// </summary>
	public static int[] Stage1StarCondition = { StageLevelCount[0] ,StageLevelCount[0] * 2/3 , StageLevelCount[0] /3 };
	public static int[] Stage2StarCondition = { StageLevelCount[1] ,StageLevelCount[1] * 2/3 , StageLevelCount[1] /3 };
	public static int[] Stage3StarCondition = { StageLevelCount[2] ,StageLevelCount[2] * 2/3 , StageLevelCount[2] /3 };
	public static int[] Stage4StarCondition = { StageLevelCount[3] ,StageLevelCount[3] * 2/3 , StageLevelCount[3] /3 };

	public static int ConditionFor(int stage, int stars) {
		int condition = 0;

		switch (stage) {
		case 1:
			// 3 stars reads index 0 (12 in stage 1) and 1 star reads index 2 (4). stars must be 1
			// to 3 to stay in range.
			condition = Stage1StarCondition[3-stars];
			break;

		case 2:
			condition = Stage2StarCondition[3-stars];
			break;

		case 3:
			condition = Stage3StarCondition[3-stars];
			break;

		case 4:
			condition = Stage4StarCondition[3-stars];
			break;

		default:
			break;
		}

		return condition;
	}

	public static int IndexRangeFor(int stage, int mod) {
		int index = 0;

		switch (stage) {
		case 1:
			// mod is FROM or TO; for example, stage 2 with TO gives 40.
			index = Stage1IndexRange[mod];
			break;

		case 2:
			index = Stage2IndexRange[mod];
			break;

		case 3:
			index = Stage3IndexRange[mod];
			break;

		case 4:
			index = Stage4IndexRange[mod];
			break;

		default:
			break;
		}

		return index;
	}

	public static int LevelCountFor(int stage) {
		// stage is one-based, so only 1 to 4 index into the array.
		return StageLevelCount [stage-1];
	}
}
