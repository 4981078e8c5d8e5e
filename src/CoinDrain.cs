/*
 * After a 1.5 s wait, moves this coin to _goal over a random 0.1–0.25 s. When it arrives, it adds
 * _amount to the game coins and hides itself.
 */
using UnityEngine;
using System.Collections;
using System;

public class CoinDrain : MonoBehaviour
{
    public GameObject _goal;
    public int _amount = 1;

    public void Gogo()
    {
        // The coroutine is started by name, so it can also be stopped by the name "Drain".
        StartCoroutine("Drain");
    }

	private IEnumerator Drain()
	{
		yield return new WaitForSeconds(1.5f);
        CallbackDelegate CALLBACK;
        CALLBACK = (value) =>
        {
            GameManager.Instance.IncreaseGameCoin(_amount);
            gameObject.SetActive(false);
        };
		StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, new Vector2(_goal.transform.position.x, _goal.transform.position.y), UnityEngine.Random.Range(0.1f, 0.25f), CALLBACK));
	}
}
