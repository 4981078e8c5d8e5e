/*
 * Shakes and positions the camera each frame according to GameManager's game state. Setting shake
 * or bossShake starts a jitter that shrinks by Time.deltaTime × decreaseFactor per frame and snaps
 * back to a rest position when it reaches zero. READY and PLAY shake around the position captured
 * in OnEnable, TIMEOUT around a fixed zoom-in point when deadZoomInShake is set, and BOSS_APPEAR
 * around bossZoominOriginalPos. BOSS_DEAD follows the boss head, and in any other state _gameOver
 * restores the rest position and orthographic size.
 */
using UnityEngine;
using DG.Tweening;

public class CameraShake : MonoBehaviour
{
    public Transform camTransform;
    /// <summary>
    /// Seconds of shaking left at decreaseFactor 1; e.g. 0.5 jitters for about half a second, and
    /// at decreaseFactor 2 for about a quarter.
    /// </summary>
    public float shake = 0;
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1;
	public float bossShake = 0;
    public float bossShakeAmount = 0.7f;
	public Vector3 bossZoominOriginalPos;
	/// <summary>
	/// Set when the boss shake runs out, so the next frame snaps to bossZoominOriginalPos once and
	/// then clears it.
	/// </summary>
	public bool _isBossShakeEnd = true;
    Vector3 originalPos;
	Vector3 zoominOriginalPos;
	public bool deadZoomInShake = false;
    public bool _gameOver = false;
    public float originSize = 3.6f;

    void Awake()
    {

    }

    void OnEnable()
    {
        _gameOver = false;
        // Rest position and zoom are re-captured each time the component is enabled.
        originalPos = camTransform.localPosition;
        originSize = Camera.main.orthographicSize;
		zoominOriginalPos = new Vector3(-2.6f, -0.5f, -10f);
    }

    void Update()
    {
        if (GameManager.Instance._gameState == E.GAMESTATE.READY)
        {

            if (shake > 0)
            {
                camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
                shake -= Time.deltaTime * decreaseFactor;
            }
            else
            {
                
                shake = 0f;
                camTransform.localPosition = originalPos;

            }

        }
        else if (GameManager.Instance._gameState == E.GAMESTATE.PLAY)
        {
            if (shake > 0)
            {
                camTransform.localPosition = originalPos + Random.insideUnitSphere * shakeAmount;
                shake -= Time.deltaTime * decreaseFactor;
                
            }
            else
            {
                shake = 0f;
                camTransform.localPosition = originalPos;

            }
        }
        else if (GameManager.Instance._gameState == E.GAMESTATE.TIMEOUT && deadZoomInShake)
        {
            if (shake > 0)
            {
                camTransform.localPosition = zoominOriginalPos + Random.insideUnitSphere * shakeAmount;
                shake -= Time.deltaTime * decreaseFactor;
            }
            else
            {
                shake = 0f;
                camTransform.localPosition = zoominOriginalPos;
            }
            
        }
		else if (GameManager.Instance._gameState == E.GAMESTATE.BOSS_APPEAR)
		{
            // Normal shake is zeroed every frame of the boss entrance, so a shake set during it
            // does not carry over into later states.
            shake = 0;
			if (bossShake > 0)
			{
				camTransform.localPosition = bossZoominOriginalPos + Random.insideUnitSphere * bossShakeAmount;
				bossShake -= Time.deltaTime * decreaseFactor;
				
				if (bossShake <= 0)
				{
					_isBossShakeEnd = true;
				}
			}
			else if (_isBossShakeEnd == true)
			{
				_isBossShakeEnd = false;
                bossShake = 0f;
                camTransform.localPosition = bossZoominOriginalPos;
			}
		}
		else if(GameManager.Instance._gameState == E.GAMESTATE.BOSS_DEAD)
		{
			Vector3 unitPos = GameManager.Instance.GetBossHead();
			
			// The camera keeps its own z, so only x and y follow the boss head.
			camTransform.localPosition = new Vector3(unitPos.x, unitPos.y, camTransform.localPosition.z);
		}
		else if (_gameOver == true)
        {
            camTransform.localPosition = originalPos;
            Camera.main.orthographicSize = originSize;
        }
    }
}
