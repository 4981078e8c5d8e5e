/*
 * Drives the achievement popup, which has a normal tab and a daily tab and fills its item slots
 * from the lists held by AchievemantManager and from PlayerPrefs flags. Opening the popup
 * subscribes to the manager's timer events, selects the normal tab and refreshes both tabs;
 * closing it unsubscribes again. Claiming a reward runs from an item's OnGetReward into
 * SetUserGetReward, which credits currency, moves the entry from the cleared list to the success
 * list and rebuilds the reward slots. Two notification flags are raised through events whenever
 * they are assigned, so listeners are told even when the value does not change.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using E;
using TalbeMex;

public class AchievemantController : MonoBehaviour
{
	public delegate void OnAchieveShowNoti(bool state);

	public delegate void OnCheckDailyAchieve(bool state);

	public event OnCheckDailyAchieve OnCheckDailyAchieveDelegate;

	public event OnAchieveShowNoti OnAchieveShowNotiDelegate;

	public Text _titleText;

	public Image _dailySprite;

	public Image _normalSprite;

	public Text _dailyText;

	public Text _normalText;

	public GameObject _clearAchieve;

	public Text _clearText;

	public Text _timeleftText;

	public List<AchivemantItemInfo> _achieveList;

	public List<AchivemantItemInfo> _achieveRewardList;

	public List<AchivemantItemInfo> _achieveSuccessList;

	public List<AchivemantItemInfo> _achieveDailyList;

	public List<AchivemantItemInfo> _achieveDailyRewardList;

	public TitleManager _titleManager;

	public Animator _tostPopUp;

	public Text _tostText;

	private ACHIEVETYPE type;

	public GameObject _normalAchieve;

	public GameObject _dailyAchieve;

	public GameObject _dailyAchieveCoolTimeText;

	private bool showNotiState;

	private bool showNotiAState;

	public ACHIEVETYPE _type
	{
		get
		{
			return this.type;
		}
		set
		{
			// OnTypeChanged runs before the field is stored, so inside it the getter still returns
			// the previous tab; values other than NORMAL and DAILY are stored but change no
			// objects.
			this.OnTypeChanged(value);
			this.type = value;
		}
	}

	public bool _showNotiState
	{
		get
		{
			return this.showNotiState;
		}
		set
		{
			// Raises OnAchieveShowNotiDelegate on every assignment, including repeats of the same
			// value.
			this.showNotiState = value;
			if (this.OnAchieveShowNotiDelegate != null)
			{
				this.OnAchieveShowNotiDelegate(this.showNotiState);
			}
		}
	}

	public bool _showNotiAState
	{
		get
		{
			return this.showNotiAState;
		}
		set
		{
			this.showNotiAState = value;
			if (this.OnCheckDailyAchieveDelegate != null)
			{
				this.OnCheckDailyAchieveDelegate(this.showNotiAState);
			}
		}
	}

	private void OnEnable()
	{
		// Each subscription below is paired with a removal in OnDisable, so closing the popup
		// leaves no handlers on the manager.
		Debug.Log("AchievemantController");
		if (!AdUtils.getIsRemoveAd())
		{
			AdUtils.loadInterstitialAdBetweenScreens(base.gameObject.name);
		}
		PopupManager.Instance._currentActivePopUp.Add(base.gameObject);
		this._titleText.text = LocalTextData.GetLocalText("TEXT_ACHIEVE_TITLE", DataManager.Instance._languageKey);
		this._normalText.text = LocalTextData.GetLocalText("TEXT_ACHIEVE_TITLE", DataManager.Instance._languageKey);
		this._dailyText.text = LocalTextData.GetLocalText("TEXT_ACHIEVE_DAILY_TITLE", DataManager.Instance._languageKey);
		this._clearText.text = LocalTextData.GetLocalText("TEXT_ACHIEVE_DAILY_ALL_DONE", DataManager.Instance._languageKey);
		AchievemantManager.Instance.OnTimeChangedDelegate += OnTimeDelegate;
		AchievemantManager.Instance.OnTimeCompletedDelegate += SetDailyArchievemant;
		this._type = ACHIEVETYPE.NORMAL;
		base.StartCoroutine(this.SetArchievemant());
		this.SetDailyArchievemant();
		// SetDailyArchievemant may have just turned the all-done panel on; hiding it here keeps it
		// from covering the normal tab that opens first.
		this._clearAchieve.SetActive(false);
		this._tostPopUp.Rebind();
	}

	private void OnDisable()
	{
		AchievemantManager.Instance.OnTimeChangedDelegate -= OnTimeDelegate;
		AchievemantManager.Instance.OnTimeCompletedDelegate -= SetDailyArchievemant;
	}

	public void CheckAchievement()
	{
		// The normal flag is set when any cleared but unclaimed entry exists; the daily flag when
		// any daily slot has state 1, and the loop stops at the first one it finds.
		if (AchievemantManager.Instance._achieveClear.Count == 0)
		{
			this._showNotiState = false;
		}
		else
		{
			this._showNotiState = true;
		}
		for (int i = 0; i < AchievemantManager.Instance._dailyAchieve.Count; i++)
		{
			if (PlayerPrefs.GetInt(string.Format("Daily{0}Reward", i)) == 1)
			{
				this._showNotiAState = true;
				return;
			}
		}
		this._showNotiAState = false;
	}

	private IEnumerator SetArchievemant()
	{
		// Spreads the refresh over frames: reward slots first, then progress slots, then after two
		// more frames the flag is set again from the cleared count alone, replacing whatever the
		// reward pass left.
		this.SetAchievemantReward();
		yield return new WaitForEndOfFrame();
		this.SetAchievemantNormal();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		if (AchievemantManager.Instance._achieveClear.Count == 0)
		{
			this._showNotiState = false;
		}
		else
		{
			this._showNotiState = true;
		}
	}

	private void SetAchievemantNormal()
	{
		// _achieveList needs one more slot than the manager has entries; the slot at index
		// _achieve.Count shows the last entry of _achieveData at progress 0 while "LastBoss" is 0,
		// and is hidden otherwise.
		for (int i = 0; i < AchievemantManager.Instance._achieve.Count; i++)
		{
			if (AchievemantManager.Instance._achieve[i].Count == 0)
			{
				if (this._achieveList[i].gameObject.activeInHierarchy)
				{
					this._achieveList[i].gameObject.SetActive(false);
				}
			}
			else
			{
				if (!this._achieveList[i].gameObject.activeInHierarchy)
				{
					this._achieveList[i].gameObject.SetActive(true);
				}
				this._achieveList[i].SetAchieve(AchievemantManager.Instance.GetData(i), AchievemantManager.Instance._value[i], 0);
			}
		}
		if (PlayerPrefs.GetInt("LastBoss", 0) == 0)
		{
			this._achieveList[AchievemantManager.Instance._achieve.Count].gameObject.SetActive(true);
			this._achieveList[AchievemantManager.Instance._achieve.Count].SetAchieve(DataManager.Instance._achieveData[DataManager.Instance._achieveData.Count - 1], 0, 0);
		}
		else
		{
			this._achieveList[AchievemantManager.Instance._achieve.Count].gameObject.SetActive(false);
		}
	}

	private void SetAchievemantReward()
	{
		// Slot i shows cleared entry i with its live progress value. When the cleared list is
		// empty the flag is set false at i == 0, and any slots beyond the cleared count are
		// hidden.
		for (int i = 0; i < this._achieveRewardList.Count; i++)
		{
			if (AchievemantManager.Instance._achieveClear.Count > i)
			{
				this._achieveRewardList[i].SetAchieve(AchievemantManager.Instance._achieveClear[i], AchievemantManager.Instance._value[(int)AchievemantManager.Instance._achieveClear[i]._achievetype], 0);
				this._achieveRewardList[i].gameObject.SetActive(true);
				this._showNotiState = true;
			}
			else
			{
				if (i == 0)
				{
					this._showNotiState = false;
				}
				this._achieveRewardList[i].gameObject.SetActive(false);
			}
		}
		// When "LastBoss" is 1 and its reward has not been taken, slot 0 is replaced by the last
		// _achieveData entry with progress 1.
		if (PlayerPrefs.GetInt("LastBoss", 0) == 1 && PlayerPrefs.GetInt("LastBossReward", 0) == 0)
		{
			this._achieveRewardList[0].gameObject.SetActive(true);
			this._achieveRewardList[0].SetAchieve(DataManager.Instance._achieveData[DataManager.Instance._achieveData.Count - 1], 1, 0);
		}
	}

	private void SetArchievemantSuccess()
	{
		for (int i = 0; i < this._achieveSuccessList.Count; i++)
		{
			if (i >= AchievemantManager.Instance._achieveSuccess.Count)
			{
				this._achieveSuccessList[i].gameObject.SetActive(false);
				break;
			}
			if (!this._achieveSuccessList[i].gameObject.activeInHierarchy)
			{
				this._achieveSuccessList[i].SetAchieve(AchievemantManager.Instance._achieveSuccess[i], 0, 0);
				this._achieveSuccessList[i].gameObject.SetActive(true);
			}
		}
	}

	public void SetDailyArchievemant()
	{
		int claimedCount = 0;
		// Each daily index i reads "Daily{i}Reward": 0 shows the progress slot, 1 shows the claim
		// slot, and 2 hides both and counts as claimed; other values leave both slots unchanged.
		for (int i = 0; i < AchievemantManager.Instance._dailyAchieve.Count; i++)
		{
			if (PlayerPrefs.GetInt(string.Format("Daily{0}Reward", i), 0) == 1)
			{
				this._achieveDailyRewardList[i].SetAchieve(AchievemantManager.Instance._dailyAchieve[i], AchievemantManager.Instance._dailyValue[i], i);
				this._achieveDailyRewardList[i].gameObject.SetActive(true);
				this._achieveDailyList[i].gameObject.SetActive(false);
			}
			else if (PlayerPrefs.GetInt(string.Format("Daily{0}Reward", i), 0) == 0)
			{
				this._achieveDailyList[i].SetAchieve(AchievemantManager.Instance._dailyAchieve[i], AchievemantManager.Instance._dailyValue[i], i);
				this._achieveDailyList[i].gameObject.SetActive(true);
				this._achieveDailyRewardList[i].gameObject.SetActive(false);
			}
			else if (PlayerPrefs.GetInt(string.Format("Daily{0}Reward", i), 0) == 2)
			{
				this._achieveDailyRewardList[i].gameObject.SetActive(false);
				this._achieveDailyList[i].gameObject.SetActive(false);
				claimedCount++;
			}
		}
		// For example, five indices at state 2 give claimedCount 5 and show the all-done panel;
		// four or fewer keep it hidden.
		if (claimedCount >= 5)
		{
			this._clearAchieve.SetActive(true);
		}
		else
		{
			this._clearAchieve.SetActive(false);
		}
	}

	public void SetUserGetReward(AchievemantData data)
	{
		// GOLD adds to _coin and is tracked as achievement gold; COIN adds to _aCoin. Other reward
		// types credit nothing here.
		switch (data._rewardType)
		{
		case REWARDTYPE.GOLD:
			DataManager.Instance._coin += data._reward;
			TrackingManager.TrackGoldGain(data._reward, TrackingManager.GoldGainType.Achievement);
			PopupManager.Instance.ActiveTostPopUp(string.Format(LocalTextData.GetLocalText("TEXT_GET_GOLD", DataManager.Instance._languageKey), data._reward), null);
			break;
		case REWARDTYPE.COIN:
			DataManager.Instance._aCoin += data._reward;
			PopupManager.Instance.ActiveTostPopUp(string.Format(LocalTextData.GetLocalText("TEXT_GET_COIN", DataManager.Instance._languageKey), data._reward), Color.white, PopupManager.Instance._toastaCoin);
			break;
		}
		// Every non-COIN reward is moved from the cleared list to the success list and marked
		// rewarded, then the reward slots are rebuilt. COIN rewards stop after crediting, and the
		// item that was claimed records the daily state itself.
		if (data._rewardType != REWARDTYPE.COIN)
		{
			this.SocialAchieveProgress(data._index);
			AchievemantManager.Instance._achieveSuccess.Add(data);
			AchievemantManager.Instance._achieveClear.Remove(data);
			DataManager.Instance.SetRewardState(data._index, true);
			base.StartCoroutine(AchievemantManager.Instance.SetClearProcess());
			SoundManager.Instance.PlaySFXSound("SFX_sell");
			this.SetAchievemantReward();
		}
	}

	public void OnTimeDelegate(int hour, int min)
	{
		// The localized template receives hour and min as its first and second format arguments.
		this._timeleftText.text = string.Format(LocalTextData.GetLocalText("TEXT_ACHIEVE_DAILY_REGEN", DataManager.Instance._languageKey), hour, min);
	}

	public void OnTypeChanged(ACHIEVETYPE value)
	{
		if (value != ACHIEVETYPE.NORMAL)
		{
			if (value == ACHIEVETYPE.DAILY)
			{
				this._normalAchieve.SetActive(false);
				this._dailyAchieve.SetActive(true);
				this._clearAchieve.SetActive(false);
				this.SetDailyArchievemant();
				this._dailyAchieveCoolTimeText.gameObject.SetActive(true);
				this._normalSprite.sprite = PassiveManager.Instance._sprite._tabOffSprite;
				this._dailySprite.sprite = PassiveManager.Instance._sprite._tabOnSprite;
			}
		}
		else
		{
			this._normalAchieve.SetActive(true);
			this._dailyAchieve.SetActive(false);
			this._dailyAchieveCoolTimeText.gameObject.SetActive(false);
			this._clearAchieve.SetActive(false);
			this._normalSprite.sprite = PassiveManager.Instance._sprite._tabOnSprite;
			this._dailySprite.sprite = PassiveManager.Instance._sprite._tabOffSprite;
		}
	}

	public void SocialAchieveProgress(int index)
	{
		// Maps selected data indices to the sequential argument range 0 to 10; for example, index
		// 13 reports 3. Any other index reports nothing.
		switch (index)
		{
		case 0:
			TalbeMex.SocialManager.Instance.AchievementProgress(0);
			break;
		case 3:
			TalbeMex.SocialManager.Instance.AchievementProgress(1);
			break;
		case 10:
			TalbeMex.SocialManager.Instance.AchievementProgress(2);
			break;
		case 13:
			TalbeMex.SocialManager.Instance.AchievementProgress(3);
			break;
		case 14:
			TalbeMex.SocialManager.Instance.AchievementProgress(4);
			break;
		case 15:
			TalbeMex.SocialManager.Instance.AchievementProgress(5);
			break;
		case 17:
			TalbeMex.SocialManager.Instance.AchievementProgress(6);
			break;
		case 18:
			TalbeMex.SocialManager.Instance.AchievementProgress(7);
			break;
		case 20:
			TalbeMex.SocialManager.Instance.AchievementProgress(8);
			break;
		case 24:
			TalbeMex.SocialManager.Instance.AchievementProgress(9);
			break;
		case 28:
			TalbeMex.SocialManager.Instance.AchievementProgress(10);
			break;
		}
	}

	public void OnAchieveClose()
	{
		// Removes the entry that OnEnable added; deactivating the object then runs OnDisable,
		// which drops the timer subscriptions.
		PopupManager.Instance._currentActivePopUp.Remove(base.gameObject);
		SoundManager.Instance.PlaySFXSound("SFX_bt_cancel");
		base.gameObject.SetActive(false);
	}

	public void OnDailyOpen()
	{
		this._type = ACHIEVETYPE.DAILY;
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
	}

	public void OnNormalOpen()
	{
		this._type = ACHIEVETYPE.NORMAL;
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
	}
}
