/*
 * A single background piece that wraps a SpriteRenderer and keeps its sprite's width and height in
 * _imgSize, which BGController uses to decide when the piece has scrolled off screen. Its sprite
 * can be swapped for the current stage, or swapped and then placed at a random offset from a given
 * x.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BGObject : MonoBehaviour 
{
	public int _appearStage;
	
	public GameObject[] _groundChildrenEffect;

	public Vector2 _placePosMin;
	
	public Vector2 _placePosMax;
	
	/// <summary>
	/// Cached in Awake so that both InitObject overloads and Start can read it.
	/// </summary>
	SpriteRenderer _objectImg;
	
	/// <summary>
	/// Measured in world units from the sprite's bounds and recomputed whenever the sprite changes.
	/// </summary>
	public Vector2 _imgSize;

	void Awake()
	{
		_objectImg = this.GetComponent<SpriteRenderer>();
	}
	
	// Use this for initialization
	void Start () 
	{
        _imgSize = new Vector2(_objectImg.sprite.bounds.size.x, _objectImg.sprite.bounds.size.y);
	}
	
	public void InitObject(Sprite image)
	{
		_objectImg.sprite = image;

        _imgSize = new Vector2(_objectImg.sprite.bounds.size.x, _objectImg.sprite.bounds.size.y);
        
        // Wave 0 stays 0 and the last wave in _stageSplit maps to 4; every other wave maps to its
        // remainder modulo 4, so wave 6 gives 2.
        int stage = GameManager.Instance._gameWave;
        
        if (GameManager.Instance._gameWave > 0)
        {
            if (GameManager.Instance._gameWave != DataManager.Instance._stageSplit.Count - 1)
            {
                stage = GameManager.Instance._gameWave % 4;
            }
            else
            {
                stage = 4;
            }
        }

		if (stage == 16 && this.gameObject.name.Contains("ground"))
		{
			string[] types = this.gameObject.name.Split('_');
			
			if (types.Length>0)
			{	
				for (int i = 0; i < _groundChildrenEffect.Length; i++)
				{
					if (_groundChildrenEffect[i].name.CompareTo(this.gameObject.name) != 0)
					{
						if (_groundChildrenEffect[i].name.Contains(types[types.Length-1]))
						{
							_groundChildrenEffect[i].gameObject.SetActive(true);
						}
						else
						{
							_groundChildrenEffect[i].gameObject.SetActive(false);
						}
					}
				}
			}
		}
	}

	public void InitObject(Sprite image, float posX)
	{
		// A null sprite leaves the current sprite and position as they are.
		if (image == null)
		{
			return;
		}
		
		_objectImg.sprite = image;
		
		_imgSize = new Vector2(_objectImg.sprite.bounds.size.x, _objectImg.sprite.bounds.size.y);
			
		// Places the object at posX plus a random x offset within the configured range, adds a
		// random y offset to its current height, and sets z to 0.
		transform.localPosition = new Vector3(posX + UnityEngine.Random.Range(_placePosMin.x, _placePosMax.x), transform.localPosition.y +UnityEngine.Random.Range(_placePosMin.y, _placePosMax.y), 0);
	}
}
