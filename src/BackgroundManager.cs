// Drives the parallax layers (BGController): scrolls them while the player jumps to the next area and gives them the stage theme's sprites.
using UnityEngine;
using System.Collections.Generic;

public class BackgroundManager : MonoBehaviour
{
	private static BackgroundManager _instance;
	public static BackgroundManager Instance
	{
		get { return _instance; }
	}

	public BGController[] _layers;
	public Sprite[] _stageSprites;	// named "<theme>_<layer>_<object name>", e.g. "2_1_tree"
	public float _scrollSpeed = 4.0f;

	Dictionary<string, Sprite> _spriteDic = new Dictionary<string, Sprite>();

	void Awake()
	{
		_instance = this;
		for (int i = 0; i < _stageSprites.Length; ++i)
		{
			_spriteDic[_stageSprites[i].name] = _stageSprites[i];
		}
	}

	void Update()
	{
		if (GameManager.Instance._gameState != E.GAMESTATE.JUMP)
		{
			return;
		}
		for (int i = 0; i < _layers.Length; ++i)
		{
			_layers[i].MoveObjects(_scrollSpeed * Time.deltaTime);
		}
	}

	public void InitObjects()
	{
		for (int i = 0; i < _layers.Length; ++i)
		{
			_layers[i].InitObject();
		}
	}

	public Sprite GetStageSprite(int layer, string name)
	{
		return _spriteDic[string.Format("{0}_{1}_{2}", GameManager.Instance.GetStageTheme(), layer, name)];
	}
}
