using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AdsTests
{
	// Boots (keeping the given saves) up to the title.
	static void Boot(string saveDir = null)
	{
		GameHost.StartTitle(saveDir);
		PlayerPrefs.SetInt("Tutorial", 1);
	}

	// From the title into a run, up to its start (the player's landing is still to come).
	static void StartARun()
	{
		GameHost.Run("click StartButton");
		Assert.True(GameHost.RunUntil(() => GameManager.Instance != null && GameManager.Instance._gameState == E.GAMESTATE.READY, 10));
	}

	// The player lands and starts, then stands still until the run times out; its result screen.
	static void LoseTheRun()
	{
		GameHost.NextRun();
		GameHost.LoseARun();
	}

	static void PlayARun()
	{
		StartARun();
		LoseTheRun();
	}

	// the result screen's reward: every stat at level 0 counts the first price of table 0 once
	static int Reward()
	{
		return (int)Mathf.Ceil(Mathf.Sqrt(3 * DataManager.Instance._upgradePrice[0]._data[0]) * 12f / 10f) * 10;
	}

	static int Count(string text)
	{
		return Regex.Matches(GameHost.Output, Regex.Escape(text)).Count;
	}

	// the video: clicked twice within ten seconds, played once
	static void WatchTheVideo()
	{
		GameHost.Run("click AdsReward", "wait 1", "click AdsReward", "wait 2.7");
		Assert.Equal(1, Count("[UnityAds] Show rewardedVideo"));
	}

	// the monster's clip the result screen played: its events reach the monster as a user would send them
	static void Clip(string name, params string[] events)
	{
		Assert.True(Engine.FindActive("AdsMonster").GetComponent<Animation>().IsPlaying(name));
		foreach (string e in events)
			GameHost.Run("send AdsMonster " + e);
	}

	[Fact]
	public void TheAdMonsterPaysGoldForAVideoThenComesBackAfterFiveMinutes()
	{
		Boot();
		// today's goals, as saved, start with watching a video
		PlayerPrefs.SetInt("Daily0", DataManager.Instance._dailyAchieveData.FindIndex(d => d._achievetype == E.ACHIEVEMANT.ADVIEW));
		Boot(GameHost.SaveDir);
		Assert.Equal(E.ACHIEVEMANT.ADVIEW, AchievemantManager.Instance._dailyAchieve[0]._achievetype);
		PlayARun();
		int reward = Reward();
		Assert.Contains("AdsRewardText: " + reward, GameHost.Look());

		WatchTheVideo();
		Clip("Bye", "eventSetDisableButton", "eventPlaySetEyeBye", "eventSetActiveFalse");
		string screen = GameHost.Look();
		Assert.Contains("ToastText: You got " + reward + " gold!", screen);
		Assert.Contains("_userCoinText: " + reward, screen);
		Assert.DoesNotContain("AdsRewardText", screen);
		Assert.DoesNotContain("CoolTimeText", screen);
		Assert.Contains("[Analytics] CustomEvent GoldGain {amount=" + reward + ", type=Ad_devil}", GameHost.Output);
		Assert.Equal(1, PlayerPrefs.GetInt("Daily0Value"));

		// the next run's result screen shows the cool time; after five minutes the monster is back
		float paid = Time.realtimeSinceStartup;
		GameHost.Run("click TitleButton", "wait 2");
		PlayARun();
		screen = GameHost.Look();
		Assert.Matches("CoolTimeText: 0[0-4]:[0-5][0-9]", screen);
		Assert.DoesNotContain("AdsRewardText", screen);
		Assert.True(GameHost.RunUntil(() => AdsTimer.Instance.AdsEnable, 300));
		Assert.InRange(Time.realtimeSinceStartup - paid, 298f, 302f);
		Clip("Start", "eventSetActive", "eventSetOnEnableButton", "eventSetIdle");
		screen = GameHost.Look();
		Assert.Contains("AdsRewardText: " + reward, screen);
		Assert.DoesNotContain("CoolTimeText", screen);
		GameHost.Run("click AdsReward", "wait 4");
		Assert.Equal(2 * reward, DataManager.Instance._coin);
	}

	static int Left()
	{
		return AdsTimer.Instance.Minute * 60 + AdsTimer.Instance.Second;
	}

	// the player was away this long: the pause's saved clock time is moved back; the wall clock the code reads runs on meanwhile
	static Stopwatch Away(int seconds)
	{
		PlayerPrefs.SetString("LastPlayTime", DateTime.Now.AddSeconds(-seconds).ToBinary().ToString());
		return Stopwatch.StartNew();
	}

	static int Since(Stopwatch wall)
	{
		return (int)Math.Ceiling(wall.Elapsed.TotalSeconds);
	}

	[Fact]
	public void TheCoolTimeSurvivesAPauseAndARestartAndRemindersWaitMeanwhile()
	{
		Boot();
		PlayARun();
		WatchTheVideo();
		int reward = DataManager.Instance._coin;
		GameHost.Run("wait 10", "pause");
		int left = Left();
		Assert.Equal(AdsTimer.Instance.Minute, PlayerPrefs.GetInt("CurrentLeftMin"));
		Assert.Equal(AdsTimer.Instance.Second, PlayerPrefs.GetInt("CurrentLeftSec"));
		foreach (string reminder in new string[] { "172800s: DEVIL EATER / The devils are waiting for you.",
			"604800s: DEVIL EATER / A week has passed. Come back and fight.", "1296000s: DEVIL EATER / Elise is waiting for you.",
			"2592000s: DEVIL EATER / It has been a month. Come back!" })
			Assert.Matches(@"ScheduleLocalNotification #\d+ in " + Regex.Escape(reminder), GameHost.Output);

		// back after two minutes: the reminders go, the time away is taken off
		Stopwatch wall = Away(120);
		int shown = GameHost.Output.Length;
		GameHost.Run("resume");
		Assert.Contains("CancelAllLocalNotifications (4 scheduled)", GameHost.Output.Substring(shown));
		Assert.InRange(Left(), left - 120 - Since(wall), left - 120);
		Assert.Equal("0", PlayerPrefs.GetString("LastPlayTime"));

		// left again, and started anew a minute later: coins and cool time kept, reminders cancelled
		GameHost.Run("pause");
		left = Left();
		wall = Away(60);
		float start = Time.realtimeSinceStartup;
		Boot(GameHost.SaveDir);
		Assert.Contains("CancelAllLocalNotifications (4 scheduled)", GameHost.Output);
		Assert.Equal(reward, DataManager.Instance._coin);
		Assert.InRange(Left() + Time.realtimeSinceStartup - start, left - 60 - Since(wall), left - 59);
		PlayARun();
		Assert.Contains(string.Format("CoolTimeText: {0:00}:{1:00}", AdsTimer.Instance.Minute, AdsTimer.Instance.Second), GameHost.Look());

		// away longer than the time left: the monster is back at the next start
		GameHost.Run("pause");
		Away(301);
		Boot(GameHost.SaveDir);
		Assert.True(AdsTimer.Instance.AdsEnable);
		PlayARun();
		string screen = GameHost.Look();
		Assert.Contains("AdsRewardText: " + reward, screen);
		Assert.DoesNotContain("CoolTimeText", screen);
	}

	[Fact]
	public void ACoolTimeThatRanOutWhileAwayEndsAndTheNextVideoWaitsFiveMinutesAgain()
	{
		Boot();
		PlayARun();
		WatchTheVideo();
		Clip("Bye", "eventSetDisableButton", "eventPlaySetEyeBye", "eventSetActiveFalse");
		int reward = DataManager.Instance._coin;

		// back after more than the time left: the monster is back at the next result screen
		GameHost.Run("pause");
		Away(301);
		GameHost.Run("resume", "click TitleButton", "wait 2");
		PlayARun();
		Assert.Contains("AdsRewardText: " + reward, GameHost.Look());

		// its video starts the cool time anew, five minutes as the first
		GameHost.Run("click AdsReward", "wait 3.7");
		Assert.Equal(2 * reward, DataManager.Instance._coin);
		float paid = Time.realtimeSinceStartup;
		Assert.True(GameHost.RunUntil(() => AdsTimer.Instance.AdsEnable, 310));
		Assert.InRange(Time.realtimeSinceStartup - paid, 298f, 302f);
	}

	// AdColony's zone has no video at all three checks: only the failure is reported, and the next show's video pays once
	[Fact]
	public void AnAdColonyShowWithNoVideoFailsOnceAndLeavesTheNextVideoAlone()
	{
		Boot();
		AdColonyManager.instance._zoneIds = new AdColonyManager.ZoneId[] { new AdColonyManager.ZoneId { zoneName = "Default", zoneId_AOS = "vz1" } };
		int failed = 0, paid = 0, paidFirst = 0;
		AdColony.NoFill = true;
		try
		{
			AdColonyManager.Show("Default", ad => paidFirst++, () => failed++);
			GameHost.Run("wait 4");
		}
		finally
		{
			AdColony.NoFill = false;
		}
		Assert.Equal(1, failed);
		AdColonyManager.Show("Default", ad => paid++, () => failed++);
		GameHost.Run("wait 4");
		Assert.Contains("[AdColony] vz1: shown", GameHost.Output);
		Assert.Equal(1, paid);
		Assert.Equal(0, paidFirst);
		Assert.Equal(1, failed);
	}

	[Fact]
	public void InterstitialsShowWhenTheOptionsTheGameTheShopAndTheAchievementsOpen()
	{
		Boot();
		GameHost.Run("click OptionButton", "wait 1");
		StartARun();
		GameHost.Run("click StatsShopButton", "wait 1", "click ShopClose", "click AchievementButton", "wait 1");
		foreach (string screen in new string[] { "OptionController", "GameManager", "Shop", "Achievement" })
			Assert.Equal(1, Count("[Chartboost] showInterstitial " + screen + ": shown and closed"));
	}

	[Fact]
	public void UpgradesPurchasesAndTheGameOverReachAnalyticsWithTheirValues()
	{
		Boot();
		StartARun();
		DataManager.Instance._coin = 1000;
		GameHost.Run("click StatsShopButton", "wait 1", "click StatsAtk/BuyButton", "click GunTab",
			"click WeaponItem2/WeaponLockInfo/BuyButton", "click RemindBuyPopUp/YesButton", "wait 1", "click WeaponUnlock/CloseButton", "click ShopClose");
		string gun = LocalTextData.GetLocalText(DataManager.Instance._weaponData[2]._name, "ko_KR");
		LoseTheRun();
		foreach (string sent in new string[] { "Upgrade {UpgradeType=Attack, UpgradeLevel=1}", "GoldUse {amount=" + (1000 - DataManager.Instance._coin - 300) + ", type=Upgrade}",
			"WeaponBuy {WeaponName=" + gun + ", CurrentWeaponCount=0}", "GoldUse {amount=300, type=Buy_weapon}",
			"BuyWeapon {id=" + DataManager.Instance._weaponData[2]._id + "}", "GoldGain {amount=0, type=Ingame}",
			"GameOver {OverStage=" + DataManager.Instance._stageData[0]._name + ", OverScore=0, WeaponName=" + gun + ", PlayCoin=0, LevelAtk=1, LevelDef=0, LevelSpd=0, TotalPlay=1}" })
			Assert.Equal(1, Count("[Analytics] CustomEvent " + sent));
		Assert.Contains("[AdUtils] finishSession", GameHost.Output);
	}

	[Fact]
	public void RecordingsStartFromTheOptionsAndAreUploadedOrOpenedFromTheResultScreen()
	{
		Boot();
		GameHost.Run("click OptionButton", "wait 1", "send OptionController EveryplayStart", "send OptionController EveryplayEnd", "send OptionController EveryplayOpen");
		Assert.Contains("[Everyplay] StartRecording\n[Everyplay] StopRecording\n[Everyplay] SetMetadata Score=10\n[Everyplay] ShowSharingModal", GameHost.Output);
		GameHost.Run("send OptionController EveryplayStart");
		PlayARun();
		Assert.True(Everyplay.IsRecording());
		GameHost.Run("click EveryplayButton");
		Assert.False(Everyplay.IsRecording());
		Assert.Contains("SetMetadata Score=0", GameHost.Output);
		GameHost.Run("click EveryplayButton");
		Assert.Equal(2, Count("[Everyplay] Show: opens Everyplay"));
	}
}
