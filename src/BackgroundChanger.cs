// Swaps the stage's main background picture: -1 the current wave's theme, 4 the Elise-stone site of the last wave.
using UnityEngine;

public class BackgroundChanger : MonoBehaviour
{
	private static BackgroundChanger _instance;
	public static BackgroundChanger Instance
	{
		get { return _instance; }
	}

	public SpriteRenderer _background;
	public Sprite[] _backgroundImages;	// one per stage theme 0..4

	void Awake()
	{
		_instance = this;
	}

	public void ImageChange(int index)
	{
		if (index < 0)
		{
			index = GameManager.Instance.GetStageTheme();
		}
		_background.sprite = _backgroundImages[index];
		// The parallax layers take the same theme's sprites.
		BackgroundManager.Instance.InitObjects();
	}
}
