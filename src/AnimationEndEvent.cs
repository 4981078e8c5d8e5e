/*
 * Animation-event targets that destroy or deactivate this component's own GameObject.
 */
using UnityEngine;

public class AnimationEndEvent : MonoBehaviour {

	public void AnimationEndDestroy()
	{
		if(gameObject)
		{
			Destroy(gameObject);
		}
	}

	public void AnimationEndActiveFalse()
	{
		if(gameObject.activeSelf)
		{
			gameObject.SetActive(false);
		}
	}
}
