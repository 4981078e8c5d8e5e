// One counter shot: a trigger object, tagged for the enemies' OnTriggerEnter2D, that flies from the player's gun to _endObject.
using UnityEngine;
using System.Collections;

public class CounterSkillManager : MonoBehaviour
{
	public GameObject[] _skills;	// 0 normal counter, 1 super counter
	public GameObject _endObject;
	public float _moveTime = 0.5f;

	static readonly string[] _tags = { "CounterSkill", "CounterSkill_Upgrade" };

	IEnumerator _skillMove;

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
