/*
 * Maps stage names and numbers to background colours, and shuffles arrays. The number overload
 * turns 1 to 8 into names and reuses the name lookup, so each colour is defined in one place.
 * ShuffleArray reorders the caller's array in place.
 */
using UnityEngine;

public class Utility {

	public Utility ()
	{
	}

	/// <summary>
	/// Gets the color for stage.
	/// </summary>
	/// <returns>The color for stage.</returns>
	/// <param name="stageName">Stage name.</param>
	public static Color GetColorForStage(string stageName) {
		// Names that match no branch return this default Color, with every channel zero.
		Color stageColor = new Color ();
		if (stageName == "Blank") {
			ColorUtility.TryParseHtmlString ("#EEEEEEFF", out stageColor);
		} else if (stageName == "Main") {
			ColorUtility.TryParseHtmlString ("#D2D2D2FF", out stageColor);
		} else if (stageName == "Start") {
			ColorUtility.TryParseHtmlString ("#EEEEEEFF", out stageColor);
		} else if (stageName == "White") {
			ColorUtility.TryParseHtmlString ("#F0F0F0FF", out stageColor);
		} else if (stageName == "Yellow") {
			ColorUtility.TryParseHtmlString ("#FFE8ABFF", out stageColor);
		} else if (stageName == "Blue") {
			ColorUtility.TryParseHtmlString ("#8EB3BFFF", out stageColor);
		} else if (stageName == "Green") {
			ColorUtility.TryParseHtmlString ("#CCE5B4FF", out stageColor);
		} else if (stageName == "Broken") {
			ColorUtility.TryParseHtmlString ("#91B2AFFC", out stageColor);
		} else if (stageName == "Move") {
			ColorUtility.TryParseHtmlString ("#FFCC89FF", out stageColor);
		} else if (stageName == "LevelSelect") {
			ColorUtility.TryParseHtmlString ("#FFE8ABFF", out stageColor);
		}else if (stageName == "BeeLevel") {
			ColorUtility.TryParseHtmlString ("#40404000", out stageColor);
		} else if (stageName == "Multi") {
			ColorUtility.TryParseHtmlString ("#A592C1FF", out stageColor);
		} else if (stageName == "Black") {
			ColorUtility.TryParseHtmlString ("#24242400", out stageColor);
		} else if (stageName == "Rate") {
			ColorUtility.TryParseHtmlString ("#29292900", out stageColor);
		} else if (stageName == "Red") {
			ColorUtility.TryParseHtmlString ("#E5CACAFF", out stageColor);
		} else if (stageName == "PermaDeath") {
			ColorUtility.TryParseHtmlString ("#DADADAFF", out stageColor);
		}
		return stageColor;
	}

	/// <summary>
	/// Gets the color for stage.
	/// </summary>
	/// <returns>The color for stage.</returns>
	/// <param name="stageNumber">Stage number.</param>
	public static Color GetColorForStage(int stageNumber) {
		// Numbers outside 1 to 8 return white, and 7 and 8 share one colour.
		Color stageColor = Color.white;
		switch (stageNumber) {
		case 1:
			stageColor = GetColorForStage ("Yellow");
			break;
		case 2:
			stageColor = GetColorForStage ("Blue");
			break;
		case 3:
			stageColor = GetColorForStage ("Green");
			break;
		case 4:
			stageColor = GetColorForStage ("Broken");
			break;
		case 5:
			stageColor = GetColorForStage ("Multi");
			break;
		case 6:
			stageColor = GetColorForStage ("Move");
			break;
		case 7:
			stageColor = GetColorForStage ("Black");
			break;
		case 8:
			stageColor = GetColorForStage ("Black");
			break;
		}
		return stageColor;
	}

	// helper
	public static T[] ShuffleArray<T>(T[] array) {
		// Fisher–Yates shuffle: each position swaps with a random one at or after it. Random.Range
		// excludes its upper int bound, so rnd runs from i to Length - 1. For three items, i = 0
		// picks from 0 to 2 and i = 1 from 1 to 2, and the last item needs no pass. Empty and
		// one-item arrays come back unchanged.
		for (int i = 0; i < array.Length - 1; i++) {
			int rnd = Random.Range(i, array.Length);
			T temp = array[rnd];
			array[rnd] = array[i];
			array[i] = temp;
		}
		// The same array instance is returned, already shuffled.
		return array;
	}
}
