// The game scene's Battle part.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildBattle()
	{
	}
}
