/*
 * Flies an object from its position to _endObject along a randomized Bézier path, then applies a
 * gauge effect. Afterwards it deactivates the object rather than destroying it, so it can be
 * reused. Gogo reactivates it and starts DrainMove, which hands off to DrainDestroy through a
 * mover callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ObjectDrain : MonoBehaviour {

	public GameObject _endObject;
	public GameObject _control1Object;
	public GameObject _control2Object;

	Vector3 _startPos;
	Vector3 _endPos;
	Vector3 _controlPos1;
	Vector3 _controlPos2;

	List<Vector2> _moveList;
	int _moveCount;

	public bool _killdrain;
	public float _decreaseGauge;
	
	public void Gogo() 
	{
		float randomX = Random.Range(-0.2f, 0.2f);
		float randomY = Random.Range(-0.2f, 0.2f);
		_startPos = gameObject.transform.position;
		_endPos = _endObject.transform.position;
		_controlPos1 = new Vector3(_control1Object.transform.position.x+randomX, _control1Object.transform.position.y+randomY, 0f);
		_controlPos2 = new Vector3(_control2Object.transform.position.x+randomX, _control2Object.transform.position.y+randomY, 0f);

		// Both inner curve points are this one random point, offset from the start by -1 to 2.5 in
		// x and by -2 to 2 in y.
		Vector2 randomVec = new Vector2(_startPos.x + Random.Range(-1f, 2.5f), _startPos.y + Random.Range(-2f, 2f));

		List<Vector2> bezier;
		UtilFuncs.calcBezier (_startPos, _endPos, randomVec, randomVec, 90f, out bezier);

		_moveList = new List<Vector2> ();		
		// Keeping every third point thins the curve; for example, 90 points become 30.
		for (int i = 0; i < bezier.Count; i+=3) {
			_moveList.Add (bezier [i]);
		}

		gameObject.SetActive(true);
		StartCoroutine("DrainMove");
	}
	
	IEnumerator DrainMove()
	{
		while (_moveList.Count != 0)
		{
			yield return new WaitForEndOfFrame();
			// While the game is paused no point is consumed, but the loop still waits each frame.
			if(GameManager.Instance._gameState != E.GAMESTATE.PAUSED)
			{
				Vector2 position = _moveList[0];
				gameObject.transform.position = new Vector3(position.x, position.y, 0f);
				_moveList.RemoveAt(0);
			}
			// Once fewer than ten points remain, the frame-by-frame walk stops and one short move
			// to the final point, lasting 0.1 to 0.25, finishes the flight.
			if(_moveList.Count < 10)
				break;
		}

		CallbackDelegate callback = delegate(object value)
		{
			StartCoroutine("DrainDestroy");
		};

		StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, _moveList[_moveList.Count-1], Random.Range(0.1f, 0.25f), callback));

		yield break;
	}

	IEnumerator DrainDestroy()
	{
		// A kill drain lowers the dark gauge by _decreaseGauge; any other drain triggers the
		// gauge's player attack.
		if(_killdrain)
		{
			GameManager.Instance._darkGauge.DecreaseGauge(_decreaseGauge);
		}
		else
		{
			GameManager.Instance._darkGauge.PlayerAttack();
		}

		yield return new WaitForSeconds(0f);
		gameObject.SetActive(false);
		yield break;
	}
}
