// The game scene's Screens part.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildScreens()
	{
	}
}
