/*
 * Shows a kill count as a row of digit sprites, laid out right to left from x = -128.
 * UtilFuncs.GetIntArray splits the count into a list of ints, each int picks a sprite from
 * _numberImgs, and unused _displayImgs slots are hidden. Start shows zero.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreResultManager : MonoBehaviour
{

	public RectTransform _unitTransform;
	public Image _unitImg;
	public Sprite[] _numberImgs;
	public Image[] _displayImgs;

	public Animator _scoreAnimator;
	public Animator _killAnimator;

	float _startWidth;



	void OnDestroy()
	{
		
	}

    void Start()
    {
        DisplayKillCount(0);
    }

    public void DisplayKillCount(int killCount)
    {
        List<int> killNumber;
        UtilFuncs.GetIntArray(killCount, out killNumber);
		float xPos = -128;

		// An empty list is drawn as a single zero sprite in the first slot, with every other slot
		// hidden.
		if (killNumber.Count == 0)
		{
			for (int i = 0; i < _displayImgs.Length; i++)
			{
				if (i != 0)
				{
					if (_displayImgs[i].gameObject.activeSelf)
						_displayImgs[i].gameObject.SetActive(false);
				}
				else
				{
					_displayImgs[i].sprite = _numberImgs[0];
					_displayImgs[i].SetNativeSize();
				}
			}

			var rf = _displayImgs[0].gameObject.GetComponent<RectTransform>();
			rf.localPosition = new Vector2(xPos, rf.localPosition.y);
		}
		else
		{
			for (int i = 0; i < _displayImgs.Length; i++)
			{
				if (killNumber.Count <= i)
				{
					//disable the rest
					if (_displayImgs[i].gameObject.activeSelf)
						_displayImgs[i].gameObject.SetActive(false);
				}
			else
			{
				if (!_displayImgs[i].gameObject.activeSelf)
				{
					_displayImgs[i].gameObject.SetActive(true);
					_displayImgs[i].SetNativeSize();
				}
				// Each entry indexes _numberImgs directly, so every entry must lie within that
				// array's range.
				_displayImgs[i].sprite = _numberImgs[killNumber[i]];
				_displayImgs[i].SetNativeSize();
				var rf = _displayImgs[i].gameObject.GetComponent<RectTransform>();
				rf.localPosition = new Vector2(xPos, rf.localPosition.y);
				// The next slot moves left by this image's width less 10, so neighbouring digits
				// overlap by 10 units; a 40-wide digit at -128 puts the next at -158.
				xPos -= (rf.rect.width-10);
			}
            
			}
		}
    }
}
