// The game scene's Shop part.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildShop()
	{
	}
}
