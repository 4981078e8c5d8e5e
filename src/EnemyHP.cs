/*
 * Shows a health ratio by scaling the _hp bar's x; set values are clamped to 0..1, so 1.4 shows a
 * full bar and -0.2 an empty one.
 */
using UnityEngine;
using DG.Tweening;

public class EnemyHP : MonoBehaviour {

	[SerializeField]
	private float amount;
	public float _amount
	{
		set
		{
			_hp.localScale = new Vector2(Mathf.Max(Mathf.Min(value , 1.0f),0.0f),1);
		}
		get
		{
			return _hp.localScale.x;
		}
	}

	public Transform _hp;
}
