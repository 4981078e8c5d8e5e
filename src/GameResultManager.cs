/*
 * Runs the game-over result screen. OnEnable hides the in-game buttons, hooks the ad-timer and
 * back-key delegates, and sets up the reward-ad button or its cooldown display. DisplayResult
 * records the run's coins and high score, picks a coin-bonus animation and starts ScoreUpdate.
 * ScoreUpdate counts the score up while moving the player marker; past 100 it hands off through
 * MapMove to ScoreUpdateOver, which scrolls the mini road instead. Both counting paths finish in
 * AfterScoreUpdateDone, which shows the best mark or a review prompt and checks for a stage-skip
 * popup. The other handlers restart, return to title, show reward ads and share the score.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using TalbeMex;

/// <summary>
/// Public fields are scene references; the private _bestScore and _playBestScore are shared between
/// DisplayResult and the counting coroutines.
/// </summary>
public class GameResultManager : MonoBehaviour
{
	public List<GameObject> _inGameButton = null;
	public Animator _ani = null;
	public Animator _everyAni = null;
	public Text _aniText = null;

	public GameObject _bestSign = null;
	public GameObject _nextBestSign = null;
	public GameObject _bestMarkImg = null;
	public GameObject _bestMarkAnim = null;

	public GameObject _adsButton = null;
	public RectTransform _playerObj = null;
	public Text _playerScoreText = null;
	public Animator _playerAnim = null;
	public ScoreResultManager _scoreText = null;
	public Text _bestText = null;
	public Text _coinText = null;

	public Text _userCoinText = null;
	public Text _userACoinText = null;
	/// <summary>
	/// Set when a reward ad completes in OnShowAds so ShowAdsButton does not offer the button
	/// again; OnEnable clears it for each showing.
	/// </summary>
	public bool _userGotCoinFromAd = false;
	public Text _nextBestText = null;
	public AdsCoolTime _coolTime = null;

	public GameObject[] _miniRoad = null;
	public RectTransform _miniRoadMoveFirst = null;

	public Animation _bestSignKick = null;
	public Animation _adsMonster = null;
	public AdsMonster _adsMonsterScript = null;

	public Sprite[] _everyplayImage = null;
	public Image _everyplayButtonImage = null;

	public GameObject _tutorialShopNotice = null;
	public GameObject _tutorialWeaponNotice = null;

	public Animator _coinState = null;

	/// <summary>
	/// The high score as it stood before this run, captured before DisplayResult may overwrite
	/// DataManager's value, so the coroutines compare against the old best.
	/// </summary>
	private int _bestScore = 0;
	/// <summary>
	/// Makes the best-sign kick sound and animation play at most once per result.
	/// </summary>
	private bool _playBestScore = false;
	/// <summary>
	/// Coins earned this run as displayed; IncreaseCoinDouble credits it once more and doubles the
	/// text.
	/// </summary>
	public int _LastCoin = 0;

	/// <summary>
	/// Runs each time the screen is enabled. When an ad is already available the monster idles with
	/// its reward text; otherwise the cooldown display is shown and driven by the timer delegate.
	/// </summary>
	void OnEnable()
	{
		_userGotCoinFromAd = false;
		for (int i = 0; i < _inGameButton.Count; i++)
		{
			_inGameButton[i].SetActive(false);
		}
		AdsTimer.Instance.OnAdsEnableDelegate += ShowAdsButton;
		PopupManager.Instance._backKeyDefaultState = true;
		PopupManager.Instance.DefaultBackKeyDelegate += BackKeyDelegate;
		if (!AdUtils.getIsRemoveAd())
		{
			_adsButton.SetActive(true);
		}
		else
		{
			_adsButton.SetActive(false);
		}
		if (AdsTimer.Instance.AdsEnable)
		{
			_adsMonster.Play("Idle");
			_adsMonsterScript.DisplayRewardText();

			_coolTime.gameObject.SetActive(false);
		}
		else
		{
			_coolTime.gameObject.SetActive(true);
			AdsTimer.Instance.OnAdsTimerRunDelegate += _coolTime.TimerRun;
		}


		DataManager.Instance.CheckCoinUseable();
	}

	/// <summary>
	/// Removing a delegate that was never added is a no-op, so ExistBackKeyDelegate and the timer
	/// handler can be removed here even when OnReStart or OnEnable did not add them.
	/// </summary>
	void OnDestroy()
	{
		AdsTimer.Instance.OnAdsEnableDelegate -= ShowAdsButton;
		PopupManager.Instance.DefaultBackKeyDelegate -= BackKeyDelegate;
		PopupManager.Instance.ExistBackKeyDelegate -= StartGameDelegate;
		AdsTimer.Instance.OnAdsTimerRunDelegate -= _coolTime.TimerRun;
	}

	/// <summary>
	/// Unsubscribes itself before OnToTitle so a repeated back press does not reload twice;
	/// OnToTitle's second removal is harmless.
	/// </summary>
	public void BackKeyDelegate(bool state)
	{
		PopupManager.Instance.DefaultBackKeyDelegate -= BackKeyDelegate;
		OnToTitle();
	}

	/// <summary>
	/// If the ad button is already visible, the cooldown ticker is detached and the monster says
	/// "Bye". Otherwise the cooldown is hidden and, unless a reward was taken this result, the
	/// button is shown (when ads are not removed) and the monster plays "Start".
	/// </summary>
	public void ShowAdsButton(bool state)
	{
		if (_adsButton.activeInHierarchy == true)
		{
			AdsTimer.Instance.OnAdsTimerRunDelegate -= _coolTime.TimerRun;
			_adsMonster.Play("Bye");
		}
		else
		{
			_coolTime.gameObject.SetActive(false);
			if(!_userGotCoinFromAd)
			{
				if (!AdUtils.getIsRemoveAd())
				{
					_adsButton.SetActive(true);
				}
				else
				{
					_adsButton.SetActive(false);
				}
				_adsMonster.Play("Start");
			}
		}
	}

	/// <summary>
	/// For example, with _DoubleState true and coinAd false the "CoinDouble" trigger fires; with
	/// both false no trigger is set and _coinState is left as it was.
	/// </summary>
	public void DisplayResult(int score, int coin, bool coinAd = false)
	{
		_LastCoin = 0;
		_LastCoin = coin;
		// The tutorial notices appear only while no review answer is stored and PlayCountForReview
		// is still 0, which means the first counted result, since the count is raised further
		// down.
		bool chkReview = (PlayerPrefs.GetInt("ShowReviewCount", 0) != 0);
		int playCountForReview = PlayerPrefs.GetInt("PlayCountForReview", 0);

		if (!chkReview && playCountForReview == 0)
		{
			_tutorialWeaponNotice.SetActive(true);
			_tutorialShopNotice.SetActive(true);
		}

		SoundManager.Instance.PlayBGMSoundOnce("BGM_gameover");
		_playBestScore = false;
		_bestScore = DataManager.Instance._highScore;
		if (DataManager.Instance._highScore < score)
			DataManager.Instance._highScore = score;

		_coinText.text = string.Format("{0}", coin) ;

		if (DataManager.Instance._DoubleState == true && !coinAd)
		{
			_coinState.gameObject.SetActive(true);
			_coinState.SetTrigger("CoinDouble");
		}
		else if (!DataManager.Instance._DoubleState & coinAd)
		{
			_coinState.gameObject.SetActive(true);
			_coinState.SetTrigger("CoinAdDouble");
		}
		else if (DataManager.Instance._DoubleState & coinAd)
		{
			_coinState.gameObject.SetActive(true);
			_coinState.SetTrigger("CoinDoubleAd");
		}

		_bestText.text = string.Format("{0}", _bestScore);

		_scoreText.DisplayKillCount(0);
		StartCoroutine("ScoreUpdate", score);

		// Above 100 the old best lies past the first road section, so the next-best sign is used.
		// Otherwise the best sign is shifted from its current position by 6.64 per point, e.g.
		// best 11 moves it 66.4 right.
		if (_bestScore > 100)
		{
			_bestSign.SetActive(false);
			_nextBestSign.SetActive(true);
			_nextBestText.text = string.Format("{0}", _bestScore);
		}
		else
		{
			_bestSign.SetActive(true);
			_nextBestSign.SetActive(false);
			_bestText.text = string.Format("{0}", _bestScore);
			RectTransform rect = _bestSign.GetComponent<RectTransform>();
			rect.localPosition = new Vector2(rect.localPosition.x + ((_bestScore - 1) * 6.64f), rect.localPosition.y);
		}

		PlayerPrefs.SetInt("PlayCountForReview", playCountForReview + 1);

		if (AdUtils.getIsRemoveAd())
		{
			_everyplayButtonImage.gameObject.SetActive(false);
		}
		else
		{
			_everyplayButtonImage.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Adds _LastCoin to the wallet, tracks it as ad-double gold, then doubles the shown amount; 30
	/// coins gives +30 in the wallet and "60" on screen.
	/// </summary>
	public void IncreaseCoinDouble()
	{
		DataManager.Instance._coin += _LastCoin;

		TrackingManager.TrackGoldGain(_LastCoin, TrackingManager.GoldGainType.Ad_double);

		_LastCoin = _LastCoin * 2; 
		_coinText.text = string.Format("{0}", _LastCoin);
	}

	/// <summary>
	/// Slides the marker to x=0 and the first road piece to x=-340 over 0.5 s, truncating to whole
	/// units. Mathf.Lerp clamps t to 0..1, so the frame where perc passes 1 lands exactly on the
	/// targets.
	/// </summary>
	IEnumerator MapMove()
	{
		float lerpTime = 0.5f;
		float currentLerpTime = Time.time;
		float localX = 0;
		float moveMapX = 0;
		float playerOrginPos = _playerObj.localPosition.x;
		float mapOrginPos = _miniRoadMoveFirst.localPosition.x;
		while (true)
		{
			float perc = (Time.time - currentLerpTime) / lerpTime;
			localX = (int)Mathf.Lerp(playerOrginPos, 0, perc);
			moveMapX = (int)Mathf.Lerp(mapOrginPos, -340, perc);

			_playerObj.localPosition = new Vector2(localX, _playerObj.localPosition.y);
			_miniRoadMoveFirst.localPosition = new Vector2(moveMapX, _miniRoadMoveFirst.localPosition.y);
			if (perc >= 1.0f)
				break;
			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Counts the shown score from 0 to score, moving the marker 6.64 per point. For score 40,
	/// lerpTime is 1.0 s; at 0.5 s it shows 20 with the marker 19*6.64 = 126.16 right of its start.
	/// </summary>
	IEnumerator ScoreUpdate(int score)
	{
		// The count-up lasts 0.025 s per point (at least one), capped at 80 points, so it takes 2 s
		// at most.
		float lerpTime = Mathf.Min(Mathf.Max(score, 1), 80) * 0.025f;
		float currentLerpTime = Time.time;

		int playerScore = 0;
		int originBestScore = _bestScore;
		float orignalPos = _playerObj.localPosition.x;
		bool mapMove = false;
		while (true)
		{
			float perc = (Time.time - currentLerpTime) / lerpTime;

			playerScore = (int)Mathf.Lerp(0, score, perc);
			_playerScoreText.text = string.Format("{0}", playerScore);

			_scoreText.DisplayKillCount(playerScore);

			// Because lerpTime is capped at 2 s, a score of 500 passes 100 after 0.4 s. From there
			// the road pieces appear, MapMove finishes, and ScoreUpdateOver takes over, so
			// AfterScoreUpdateDone runs only from that coroutine.
			if (playerScore > 100 && mapMove == false)
			{
				for (int i = 0; i < _miniRoad.Length; i++)
				{
					_miniRoad[i].gameObject.SetActive(true);
				}

				mapMove = true;
				yield return StartCoroutine("MapMove");
				StartCoroutine("ScoreUpdateOver", score);
				yield break;
			}

			// player 위치 이동
			else if (mapMove == false)
				_playerObj.localPosition = new Vector2(orignalPos + ((playerScore - 1) * 6.64f), _playerObj.localPosition.y);

			if (playerScore > _bestScore && _bestSign.activeSelf == true && _playBestScore == false)
			{
				SoundManager.Instance.PlaySFXSound("SFX_PlayerHit");
				_bestSignKick.Play();
				_playBestScore = true;
			}

			// The final frame shows exactly score because Lerp clamps; the high score is written
			// again only if the count beat the old best.
			if (perc >= 1.0f)
			{
				if(playerScore > _bestScore)
					DataManager.Instance._highScore = playerScore;
				break;
			}

			yield return new WaitForEndOfFrame();
		}

		AfterScoreUpdateDone(originBestScore, score);
	}

	/// <summary>
	/// Counts from 100 to score at 0.02 s per point above 100, capped at 100 points, so 150 takes
	/// 1.0 s. The road scrolls left under a fixed marker.
	/// </summary>
	IEnumerator ScoreUpdateOver(int score)
	{
		float lerpTime = Mathf.Min(score - 100, 100) * 0.02f;
		float currentLerpTime = Time.time;
		int playerScore = 0;
		int originBestScore = _bestScore;
		float mapOrginPos = _miniRoadMoveFirst.localPosition.x;
		int checkNextMap = 50;
		int mapToFiftyCount = 0;
		int mapForMoveCount = 100;
		bool _nextBestSignCheck = false;

		while (true)
		{
			float perc = (Time.time - currentLerpTime) / lerpTime;

			playerScore = (int)Mathf.Lerp(100, score, perc);
			_playerScoreText.text = string.Format("{0}", playerScore);

			_scoreText.DisplayKillCount(playerScore);

			// The offset is playerScore minus 100, minus 50 per wrap, minus 1, times -6.64. With
			// no wraps, 101 gives 0 and 150 gives 49*-6.64 = -325.36.
			_miniRoadMoveFirst.localPosition = new Vector2(mapOrginPos + ((playerScore - (mapForMoveCount + mapToFiftyCount * checkNextMap) - 1) * -6.64f), _miniRoadMoveFirst.localPosition.y);

			if (playerScore > _bestScore && _bestSign.activeSelf == true && _playBestScore == false)
			{
				SoundManager.Instance.PlaySFXSound("SFX_PlayerHit");
				_bestSignKick.Play();
				_playBestScore = true;
			}

			// Past -1195 the road jumps 341 right, that position becomes the new base, and the
			// count base advances 50 points so the formula above restarts from it.
			if (_miniRoadMoveFirst.localPosition.x < -1195f)
			{
				_miniRoadMoveFirst.localPosition = new Vector2(_miniRoadMoveFirst.localPosition.x + 341, _miniRoadMoveFirst.localPosition.y);
				mapOrginPos = _miniRoadMoveFirst.localPosition.x;
				// 50 (5칸)
				mapToFiftyCount++;
			}

			// The next-best sign stays until the count is within 55 of the old best. Then the best
			// sign takes over, placed (best - count - 1)*6.64 ahead; best 200 at count 146 gives
			// 53*6.64 = 351.92.
			if (_nextBestSignCheck == false)
			{
				if (_bestScore - (playerScore) < 55)
				{
					_nextBestSignCheck = true;

					_bestSign.SetActive(true);
					_nextBestSign.SetActive(false);
					_bestText.text = string.Format("{0}", _bestScore);

					RectTransform moveSign = _bestSign.GetComponent<RectTransform>();
					moveSign.localPosition = new Vector2((_bestScore - playerScore - 1) * 6.64f, moveSign.localPosition.y);
				}
			}
			else
			{
				// Each later frame pulls the sign toward the marker. Once the count reaches best-1
				// the sign stops and the kick plays if it has not yet.
				if (_bestScore - playerScore - 1 <= 0)
				{
					if (_playBestScore == false)
					{
						SoundManager.Instance.PlaySFXSound("SFX_PlayerHit");
						_bestSignKick.Play();
						_playBestScore = true;
					}
				}
				else
				{
					RectTransform moveSign = _bestSign.GetComponent<RectTransform>();
					moveSign.localPosition = new Vector2((_bestScore - playerScore - 1) * 6.64f, moveSign.localPosition.y);
				}
			}

			if (perc >= 1.0f)
			{
				if (playerScore > _bestScore)
					DataManager.Instance._highScore = playerScore;
				break;
			}
			yield return new WaitForEndOfFrame();
		}

		AfterScoreUpdateDone(originBestScore, score);
	}

	/// <summary>
	/// When the run beat the old best, the review check waits for EventBestScoreAnimEnd after the
	/// best-mark animation. Otherwise it runs now; the stage-skip check runs in both cases.
	/// </summary>
	void AfterScoreUpdateDone(int originBestScore, int score)
	{
		_playerAnim.SetTrigger("DeadCRPT");
		if (originBestScore < score)
		{
			_bestMarkAnim.gameObject.SetActive(true);
			SoundManager.Instance.PlaySFXSound("SFX_groundshake");
		}
		else
			CheckReview();
		CheckCanSkip(score);
	}
	/// <summary>
	/// Each 25 points earns one skip step, capped at _stageJumpMax/25, and the popup shows only
	/// when the step exceeds the stored one. Score 60 with max 50 gives min(2,2)=2; with 1 stored
	/// it stores 2 and shows the popup, and a later 80 also gives 2, so nothing is shown.
	/// </summary>
	void CheckCanSkip(int score)
	{
		int stageNo = score;

		if (stageNo >= 25)
		{
			int stageSkipDrasticallyCount = stageNo / 25;
			int canSkip = DataManager.Instance._gameSettings._stageJumpMax / 25;
			stageSkipDrasticallyCount = Mathf.Min (stageSkipDrasticallyCount, canSkip);
			int shownSkipOrder = PlayerPrefs.GetInt ("CanSkipOrder",0);
			if (stageSkipDrasticallyCount > shownSkipOrder) 
			{
				PlayerPrefs.SetInt ("CanSkipOrder", stageSkipDrasticallyCount);

				PopupManager.Instance.ActivePopup ("CanSkip_0");
			}
		}

	}
	public void CheckReview()
	{
		// From the third result on, the player is asked once; either answer counts as asked.
		if (PlayerPrefs.GetInt("ShowReviewCount", 0) != 0 || PlayerPrefs.GetInt("PlayCountForReview", 0) < 3)
			return;
		// Both answers raise ShowReviewCount, which the guard above and DisplayResult's tutorial
		// check read; accepting also opens the store page and schedules the thanks popup.
		CallbackDelegate OnLater = delegate (object value)
		{
			PlayerPrefs.SetInt("ShowReviewCount", PlayerPrefs.GetInt("ShowReviewCount", 0) + 1);
		};
		CallbackDelegate OnLike = delegate (object value)
		{
			OnLater(value);
			Application.OpenURL("https://store.example/");
			StartCoroutine("StartThanksPopup");
		};
		PopupManager.Instance.ActivePopup("Review_0", OnLike, OnLater);
	}

	/// <summary>
	/// Waits 0.5 s of scaled time before the "Error_3" popup, whose OK only plays a button sound.
	/// </summary>
	IEnumerator StartThanksPopup()
	{
		yield return new WaitForSeconds(0.5f);
		CallbackDelegate OnOk = delegate(object value)
		{
			SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		};
		PopupManager.Instance.ActivePopup("Error_3", OnOk);
	}

	/// <summary>
	/// Swaps the animated best mark for the static image, then runs the review check that
	/// AfterScoreUpdateDone deferred.
	/// </summary>
	public void EventBestScoreAnimEnd()
	{
		_bestMarkAnim.SetActive(false);
		_bestMarkImg.SetActive(true);
		CheckReview();
	}

	/// <summary>
	/// Each frame hides _everyAni under either ad setting and refreshes both wallet texts.
	/// Transform.Find returns null if ResultMenuButton/FacebookButton is missing, and the chained
	/// call would then throw.
	/// </summary>
	void Update()
	{
		if (AdUtils.getIsRemoveAd())
		    _everyAni.gameObject.SetActive(false);
		else
		    _everyAni.gameObject.SetActive(false);

		_userCoinText.text = DataManager.Instance._coin.ToString();
		_userACoinText.text = DataManager.Instance._aCoin.ToString();

		gameObject.transform.Find("ResultMenuButton").Find("FacebookButton").gameObject.SetActive(false);
	}

	/// <summary>
	/// Stops any recording, drops the back-key handler and resets timeScale to 1 before loading
	/// scene 1.
	/// </summary>
	public void OnToTitle()
	{
		if (EveryplayManager.Instance.IsRecording())
			EveryplayManager.Instance.StopRecording();

		PopupManager.Instance.DefaultBackKeyDelegate -= BackKeyDelegate;
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
		Time.timeScale = 1.0f;
		Application.LoadLevel(1);
	}
	public void OnShowLeaderboard()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");
	}

	/// <summary>
	/// Every path ends with timeScale 1 and scene 2 loading. With ads on, a roll of 0–99 below
	/// _adRatebuff (30 gives 30%) opens "Buff_0": accepting shows an ad that sets AdsBuffFlag on
	/// completion, while a failed ad or declining continues without the buff.
	/// </summary>
	public void OnReStart()
	{
		AdUtils.startSession();
		if (!AdUtils.getIsRemoveAd())
		{
			int randomValue = UnityEngine.Random.Range(0, 100);
			if (DataManager.Instance._gameSettings._adRatebuff > randomValue)
			{
				CallbackDelegate OnOk = delegate (object value)
				{
					PopupManager.Instance.SetActiveFalse();

					System.Action CompleteAction = delegate ()
					{
						PassiveManager.Instance.AdsBuffFlag = true;

						PopupManager.Instance.SetActiveFalse();
						SoundManager.Instance.PlaySFXSound("SFX_game_start");
						Time.timeScale = 1.0f;

						AchievemantManager.Instance.CheckDailyAchieve(E.ACHIEVEMANT.ADVIEW, 1);
						Debug.Log("GameResultManager - OnRestart() - CompleteAction");

						Application.LoadLevelAsync(2);
					};

					System.Action FailedAction = delegate ()
					{
						CallbackDelegate OnFaield = delegate (object valueError)
						{
							PopupManager.Instance.SetActiveFalse();
							SoundManager.Instance.PlaySFXSound("SFX_game_start");
							Time.timeScale = 1.0f;
							Debug.Log("GameResultManager - OnRestart() - FaieldAction");
							Application.LoadLevelAsync(2);
						};
						PopupManager.Instance.ActivePopup("Error_0", OnFaield, OnFaield, OnFaield);
					};
					AdSwitcherManager.Show(CompleteAction, FailedAction);

				};

				CallbackDelegate OnCancel = delegate (object value)
				{
					PopupManager.Instance.SetActiveFalse();
					SoundManager.Instance.PlaySFXSound("SFX_game_start");
					Time.timeScale = 1.0f;
					if (EveryplayManager.Instance.IsRecording())
						EveryplayManager.Instance.StopRecording();

					Application.LoadLevelAsync(2);
					Debug.Log("GameResultManager - OnRestart() - OnCancel()");
				};


				if (EveryplayManager.Instance.IsRecording())
					EveryplayManager.Instance.StopRecording();
				PopupManager.Instance.DefaultBackKeyDelegate -= BackKeyDelegate;
				PopupManager.Instance.ActivePopup("Buff_0", OnOk, OnCancel, OnCancel);
				// While the buff popup is open, the back key goes to StartGameDelegate, which
				// removes itself.
				PopupManager.Instance.ExistBackKeyDelegate += StartGameDelegate;
			}
			else
			{
				PopupManager.Instance.DefaultBackKeyDelegate -= BackKeyDelegate;
				if (EveryplayManager.Instance.IsRecording())
					EveryplayManager.Instance.StopRecording();
				SoundManager.Instance.PlaySFXSound("SFX_game_start");
				Time.timeScale = 1.0f;
				Debug.Log("GameResultManager - OnRestart()");
				
				Application.LoadLevelAsync(2);
			}

		}
		else
		{
			PopupManager.Instance.DefaultBackKeyDelegate -= BackKeyDelegate;
			if (EveryplayManager.Instance.IsRecording())
				EveryplayManager.Instance.StopRecording();
			SoundManager.Instance.PlaySFXSound("SFX_game_start");
			Time.timeScale = 1.0f;
			Debug.Log("GameResultManager - OnRestart()");

			Application.LoadLevelAsync(2);
		}
	}

	public void StartGameDelegate()
	{
		if (EveryplayManager.Instance.IsRecording())
			EveryplayManager.Instance.StopRecording();
		PopupManager.Instance.ExistBackKeyDelegate -= StartGameDelegate;
		Time.timeScale = 1.0f;
		Debug.Log("StartGameDelegate");

		Application.LoadLevelAsync(2);
	}
	public void OnShowUpgrade()
	{
	}
	public void OnShowWeapon()
	{
	}

	/// <summary>
	/// On completion the reward is marked taken, credited and tracked, and the ad cooldown
	/// restarts. UserGetCoinAdsReward is called again for the toast; it only reads levels and
	/// prices, so the amount matches, though its sound plays again.
	/// </summary>
	public void OnShowAds()
	{
		if (!AdUtils.getIsRemoveAd())
		{
			System.Action CompleteAction = delegate ()
			{
				_userGotCoinFromAd = true;

				int coin = UserGetCoinAdsReward();
				DataManager.Instance._coin += coin;

				TrackingManager.TrackGoldGain(coin, TrackingManager.GoldGainType.Ad_devil);

				SoundManager.Instance.PlaySFXSound("SFX_sell");

				AchievemantManager.Instance.CheckDailyAchieve(E.ACHIEVEMANT.ADVIEW, 1);

				PopupManager.Instance.ActiveTostPopUp(string.Format(LocalTextData.GetLocalText("TEXT_GET_GOLD",
					DataManager.Instance._languageKey), UserGetCoinAdsReward()));

				AdsTimer.Instance.SetTimer();
				AdsTimer.Instance.StartTimer();
			};

			System.Action FailedAction = delegate ()
			{
				CallbackDelegate OnFaield = delegate (object valueError)
				{
					PopupManager.Instance.SetActiveFalse();
				};
				PopupManager.Instance.ActivePopup("Error_0", OnFaield, OnFaield, OnFaield);
			};
			AdSwitcherManager.Show(CompleteAction, FailedAction);
		}
	}

	/// <summary>
	/// Sums price entries 0..level for attack, speed and defence levels from table 0, cut at the
	/// table length. The reward is ceil(sqrt(sum)*1.2)*10, so a sum of 100 gives ceil(12)*10 = 120.
	/// </summary>
	public int UserGetCoinAdsReward()
	{
		SoundManager.Instance.PlaySFXSound("SFX_sell");
		int upgradePrice = 0;

		for (int i = 0; i < DataManager.Instance._upgradePrice[0]._data.Count; i++)
		{
			// 공격력 제곱근
			if (i <= DataManager.Instance.PlayerAtkLv)
				upgradePrice += DataManager.Instance._upgradePrice[0]._data[i];
			// 이속 제곱근
			if (i <= DataManager.Instance.PlayerSpeedLv)
				upgradePrice += DataManager.Instance._upgradePrice[0]._data[i];
			// 방어력 제곱근
			if (i <= DataManager.Instance.PlayerDefLv)
				upgradePrice += DataManager.Instance._upgradePrice[0]._data[i];
		}
		return (int)Mathf.Ceil(Mathf.Sqrt(upgradePrice) * 12f / 10f) * 10;
	}

	/// <summary>
	/// Uploads the current GameScore under "Score" while recording; otherwise opens the recording
	/// viewer.
	/// </summary>
	public void OnEveryplay()
	{
		Debug.Log("OnEveryplay");
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");

		if (EveryplayManager.Instance.IsRecording())
			EveryplayManager.Instance.UploadEveryplay("Score", GameManager.Instance.GameScore);
		else
			EveryplayManager.Instance.OpenEveryPlay();
	}

	/// <summary>
	/// Fills the localized share text with the current GameScore and hands it to the native share
	/// sheet.
	/// </summary>
	public void OnShared()
	{
		SoundManager.Instance.PlaySFXSound("SFX_bt_ok");

		var shareMessage = string.Format(
			LocalTextData.GetLocalText ("TEXT_SHARE_FACEBOOK_IOS", DataManager.Instance._languageKey),
			GameManager.Instance.GameScore);
			
		NativeShareManager.Instance.ShareMedia("DevilEater", shareMessage);
	}
}
