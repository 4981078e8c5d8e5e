/*
 * Sends a dark ball along a cubic Bézier curve from its own position to _endObject. Both control
 * points are shifted by the same random offset of up to 0.2. The ball steps one kept curve point
 * per frame while not paused, then glides to the last point. It then applies _attack through
 * GameManager and destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DarkballBezier : MonoBehaviour
{
    public GameObject _endObject;
    public GameObject _control1Object;
    public GameObject _control2Object;
    private Vector3 _startPos;
    private Vector3 _endPos;
    private Vector3 _controlPos1;
    private Vector3 _controlPos2;
    private List<Vector2> _moveList;
    private int _moveCount;

    public float _attack;

    public void Gogo(float time)
    {
        float _pointRanX = UnityEngine.Random.Range(-0.2f, 0.2f);
        float _pointRanY = UnityEngine.Random.Range(-0.2f, 0.2f);

        _startPos = gameObject.transform.position;
        _endPos = _endObject.transform.position;
        _controlPos1 = new Vector3(_control1Object.transform.position.x + _pointRanX
            , _control1Object.transform.position.y + _pointRanY, 0);
        _controlPos2 = new Vector3(_control2Object.transform.position.x + _pointRanX
            , _control2Object.transform.position.y + _pointRanY, 0);
        Vector2 _endR = new Vector2(_startPos.x + UnityEngine.Random.Range(-1f, 2.5f), _startPos.y + UnityEngine.Random.Range(-2f, 2f));

        List<Vector2> _bezier;
        UtilFuncs.calcBezier(_startPos, _endPos, _controlPos1, _controlPos2, 90, out _bezier);

        _moveList = new List<Vector2>();

        // Keeping every second point of the sampled curve halves the number of frames the path
        // takes.
        for (int i = 0; i < _bezier.Count; i += 2)
        {
            _moveList.Add(_bezier[i]);
        }

        gameObject.SetActive(true);

        StartCoroutine("DrainMove");
    }

    private IEnumerator DrainMove()
    {
        while (_moveList.Count != 0)
        {
            yield return new WaitForEndOfFrame();

            // Frames spent paused do not use up points, so the ball waits in place.
            if (GameManager.Instance._gameState != E.GAMESTATE.PAUSED)
            {
                Vector2 _nextPos = _moveList[0];
                gameObject.transform.position = new Vector3(_nextPos.x, _nextPos.y, 0);
                _moveList.RemoveAt(0);
            }

            // The path stops early once fewer than 10 points remain. Example: 45 points give 36
            // stepped frames. The final move then jumps to the curve's last point in 0.1–0.25 s.
            if (_moveList.Count < 10)
                break;
        }
        CallbackDelegate CALLBACK;
        CALLBACK = (value) =>
        {
            StartCoroutine("DrainDestroy");
        };

        StartCoroutine(UtilFuncs.GameObjectMoveTo(gameObject, _moveList[_moveList.Count - 1], UnityEngine.Random.Range(0.1f, 0.25f), CALLBACK));
    }

    /// <summary>
    /// The hit is applied before the destroy, which follows a zero-second wait.
    /// </summary>
    private IEnumerator DrainDestroy()
    {
        GameManager.Instance.TestEnemyAttack(_attack);
        GameManager.Instance.PlayerDarkballDamge();
        yield return new WaitForSeconds(0f);
        Destroy(gameObject);
    }
}
