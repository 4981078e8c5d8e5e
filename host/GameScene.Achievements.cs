// The game scene's Achievements part.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildAchievements()
	{
	}
}
