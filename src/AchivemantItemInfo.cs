/*
 * Binds one achievement row to an AchievemantData record and shows its localized name,
 * description, icon, reward and progress. The controller fills rows through SetAchieve, and the
 * row's claim button sends the record back to the controller through OnGetReward.
 */
using System;
using System.Text;
using E;
using UnityEngine;
using UnityEngine.UI;

public class AchivemantItemInfo : MonoBehaviour
{
	public AchievemantController _controller;

	public string _name;

	public string _desc;

	public ACHIEVEMANT _achievetype;

	public REWARDTYPE _rewardType;

	public int _currentIndex;

	public Text _nameText;

	public Text _descText;

	public Text _currentProgress;

	public Text _rewardText;

	public Image _achieveRewardLocal;

	public Image _rewardSprite;

	public Image _iconSprite;

	public GameObject _rewardObject;

	public Button _button;

	public int _index;

	private AchievemantData _data;

	private bool isSuccess;

	public StringBuilder _string = new StringBuilder();

	public bool _isSuccess
	{
		set
		{
			this.isSuccess = value;
			this.SetSuccess(value);
		}
	}

	public void SetAchieve(AchievemantData data, int current, int index = 0)
	{
		if (this._rewardObject != null)
		{
			this._rewardObject.SetActive(true);
		}
		// Clears the success state first, so a reused row only ends up successful when its new
		// progress reaches the goal.
		this._isSuccess = false;
		this._data = data;
		this._index = index;
		this._rewardType = this._data._rewardType;
		this._name = LocalTextData.GetLocalText(this._data._name, DataManager.Instance._languageKey);
		this._desc = LocalTextData.GetLocalText(this._data._desc, DataManager.Instance._languageKey);
		this._nameText.text = this._name;
		this._descText.text = this._desc;
		this._currentIndex = current;
		// Any exception from the icon lookup, such as an index outside the icon list, is ignored
		// and leaves the previous sprite in place.
		try
		{
			this._iconSprite.sprite = AchievemantManager.Instance._achieveIcon[(int)data._achievetype];
		}
		catch (Exception)
		{
		}
		this._rewardText.text = this._data._reward.ToString();
		// With current 3 and _succesCount 10 the text reads "3 / 10"; the shared builder is
		// emptied afterwards so that the next call starts blank.
		this._string.AppendFormat("{0} / {1}", this._currentIndex, this._data._succesCount);
		this._currentProgress.text = this._string.ToString();
		this._string.Length = 0;
		if (this._achieveRewardLocal != null)
		{
			// Only the exact key "en_US" uses sprite 0; every other language uses sprite 1.
			if (string.Compare(DataManager.Instance._languageKey, "en_US") == 0)
			{
				this._achieveRewardLocal.sprite = AchievemantManager.Instance._getSprite[0];
			}
			else
			{
				this._achieveRewardLocal.sprite = AchievemantManager.Instance._getSprite[1];
			}
		}
		if (current >= this._data._succesCount)
		{
			this._isSuccess = true;
		}
	}

	public void SetController(AchievemantController controller)
	{
		this._controller = controller;
	}

	public void OnGetReward()
	{
		SoundManager.Instance.PlaySFXSound("SFX_quest_paper");
		// The flag is written before the controller is called, so its rebuild of the reward slots
		// no longer pins the last-boss entry to slot 0.
		if (this._data._achievetype == ACHIEVEMANT.KILLCOUNTE)
		{
			PlayerPrefs.SetInt("LastBossReward", 1);
		}
		this._controller.SetUserGetReward(this._data);
		// For COIN rewards, _index is the daily slot: state 2 marks it claimed, and then both
		// notification flags and the daily lists are recomputed.
		if (this._data._rewardType == REWARDTYPE.COIN)
		{
			base.gameObject.SetActive(false);
			PlayerPrefs.SetInt(string.Format("Daily{0}Reward", this._index), 2);
			this._controller.CheckAchievement();
			this._controller.SetDailyArchievemant();
		}
	}

	private void SetSuccess(bool value)
	{
	}
}
