// One counter shot: a trigger object tagged for CBaseEmemy.OnTriggerEnter2D that sweeps from the player across the lanes.
using UnityEngine;
using System.Collections;

public class CounterSkillManager : MonoBehaviour
{
	public GameObject[] _skills;	// 0 normal counter, 1 super counter
	public GameObject _endObject;
	public float _moveTime = 0.5f;

	static readonly string[] _tags = { "CounterSkill", "CounterSkill_Upgrade" };

	IEnumerator _skillMove;

	/// <summary>
	/// The shot starts at this object's position (the player's gun) and is switched off when it
	/// reaches _endObject; an enemy it touches on the way takes the counter damage.
	/// </summary>
	public void SkillActive(int kind)
	{
		if (_skillMove != null)
		{
			StopCoroutine(_skillMove);
		}
		for (int i = 0; i < _skills.Length; ++i)
		{
			_skills[i].SetActive(false);
		}

		GameObject skill = _skills[kind];
		skill.tag = _tags[kind];
		skill.transform.position = transform.position;
		skill.SetActive(true);

		CallbackDelegate callback = delegate(object value) {
			skill.SetActive(false);
		};
		_skillMove = UtilFuncs.GameObjectMoveTo(skill, _endObject.transform.position, _moveTime, callback);
		StartCoroutine(_skillMove);
	}
}
