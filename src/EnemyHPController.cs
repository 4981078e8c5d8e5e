/*
 * Pools mini HP bars in two lists: GetDeadHP moves the first unused bar into the live list and
 * returns it, and DeleteHP parks a bar at x = 10 and returns it to the unused list.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class EnemyHPController : MonoBehaviour 
{
    // 미니 HP 오브젝트들 사용한 것과 사용하지 않은 것을 모두 담고 있습니다
    public List<EnemyHP> _deadHP;	// 사용하지 않는 HP
	/// <summary>
	/// Bars must be pre-filled into _deadHP; GetDeadHP reads index 0 without checking and throws
	/// ArgumentOutOfRangeException when the list is empty.
	/// </summary>
	public List<EnemyHP> _liveHP;	// 사용되고 있는 HP

    // 미니 HP오브젝트를 하나 소환하여 가져옵니다
    public EnemyHP GetDeadHP()
	{
		// 리스트에서 하나를 꺼내어 아군 HP 리스트로 옮겨 넣는다.
		_liveHP.Add(_deadHP[0]);
		_deadHP.RemoveAt(0);

		// 미니 HP 오브젝트를 반환
		return _liveHP[_liveHP.Count-1];
	}

    // 몬스터가 죽을 경우 (미니 HP 의 체력이 0이 될 경우) 해당 미니 HP오브젝트를 제거합니다
    public void DeleteHP(EnemyHP deleteObject)
	{
        // 해당 HP를 초기 위치(10.0f, 0.0f, 0.0f)로 옮김
        deleteObject.transform.position = new Vector3(10.0f, 0.0f, 0.0f);
        // 해당 HP를 deadHP리스트로 넘김
		_deadHP.Add(deleteObject);
        // 해당 HP를 liveHP리스트에서 뺌
        _liveHP.Remove(deleteObject);
	}
}
