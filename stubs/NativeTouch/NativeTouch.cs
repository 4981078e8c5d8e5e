// Stands in for the 3D-touch plugin (InputManager, NativeTouch): there is no pressure-sensing screen, so no touch is ever reported.
using System.Collections.Generic;
using UnityEngine;

public class NativeTouch
{
	public float force;
}

public class InputManager : MonoBehaviour
{
	public static InputManager instance;

	public List<NativeTouch> touches = new List<NativeTouch>();

	void Awake()
	{
		instance = this;
	}
}
