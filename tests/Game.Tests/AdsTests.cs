using System;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AdsTests
{
	// Boots (keeping the given saves) up to the title.
	static void Boot(string saveDir = null)
	{
		GameHost.Start(saveDir);
		// the ad switcher's last show time, as a new process has it
		typeof(AdSwitcherManager).GetField("lastShowTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
		GameHost.RunUntil(() => Engine.LoadedLevel == 1, 20);
		PlayerPrefs.SetInt("Tutorial", 1);
	}

	// From the title: a run that times out, then its result screen.
	static void PlayARun()
	{
		GameHost.Run("click StartButton");
		Assert.True(GameHost.RunUntil(() => GameManager.Instance != null && GameManager.Instance._gameState == E.GAMESTATE.READY, 10));
		GameHost.Run("wait 1", "send PlayerModel EventPlayerLanding", "wait 0.5", "click OnlyStartButton");
		Assert.True(GameHost.RunUntil(() => GameManager.Instance._gameState == E.GAMESTATE.TIMEOUT, 300));
		GameHost.Run("send PlayerModel EventTimeOutDeadAnimFinish", "wait 3");
		Assert.NotNull(Engine.FindActive("GameResult"));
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

	[Fact]
	public void TheAdMonsterPaysGoldForAVideoThenComesBackAfterFiveMinutes()
	{
		Boot();
		PlayARun();
		int reward = Reward();
		Assert.Contains("AdsRewardText: " + reward, GameHost.Look());
		int daily = AchievemantManager.Instance._dailyAchieve.FindIndex(d => d._achievetype == E.ACHIEVEMANT.ADVIEW);

		WatchTheVideo();
		string screen = GameHost.Look();
		Assert.Contains("ToastText: You got " + reward + " gold!", screen);
		Assert.Contains("_userCoinText: " + reward, screen);
		Assert.DoesNotContain("AdsRewardText", screen);
		Assert.DoesNotContain("CoolTimeText", screen);
		Assert.Contains("[Analytics] CustomEvent GoldGain {amount=" + reward + ", type=Ad_devil}", GameHost.Output);
		if (daily >= 0)
			Assert.Equal(1, PlayerPrefs.GetInt("Daily" + daily + "Value"));

		// the next run's result screen shows the cool time; after five minutes the monster is back
		float paid = Time.realtimeSinceStartup;
		GameHost.Run("click TitleButton", "wait 2");
		PlayARun();
		screen = GameHost.Look();
		Assert.Matches("CoolTimeText: 0[0-4]:[0-5][0-9]", screen);
		Assert.DoesNotContain("AdsRewardText", screen);
		Assert.True(GameHost.RunUntil(() => AdsTimer.Instance.AdsEnable, 300));
		Assert.InRange(Time.realtimeSinceStartup - paid, 298f, 302f);
		GameHost.Run("wait 2");
		screen = GameHost.Look();
		Assert.Contains("AdsRewardText: " + reward, screen);
		Assert.DoesNotContain("CoolTimeText", screen);
	}

	static int Left()
	{
		return AdsTimer.Instance.Minute * 60 + AdsTimer.Instance.Second;
	}

	// the player was away this long: the pause's saved clock time is moved back
	static void Away(int seconds)
	{
		PlayerPrefs.SetString("LastPlayTime", DateTime.Now.AddSeconds(-seconds).ToBinary().ToString());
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
			Assert.Contains("ScheduleLocalNotification #", GameHost.Output.Substring(GameHost.Output.IndexOf(reminder) - 40));

		// back after two minutes: the reminders go, the time away is taken off
		Away(120);
		GameHost.Run("resume");
		Assert.Contains("CancelAllLocalNotifications (4 scheduled)", GameHost.Output);
		Assert.InRange(Left(), left - 121, left - 120);
		Assert.Equal("0", PlayerPrefs.GetString("LastPlayTime"));

		// left again, and started anew a minute later: coins and cool time kept, reminders cancelled
		GameHost.Run("pause");
		left = Left();
		Away(60);
		Boot(GameHost.SaveDir);
		Assert.Contains("CancelAllLocalNotifications (4 scheduled)", GameHost.Output);
		Assert.Equal(reward, DataManager.Instance._coin);
		System.IO.File.AppendAllText("/tmp/ads-dbg.txt", "DBG " + AdsTimer.Instance.Minute + " " + AdsTimer.Instance.Second + " " + Time.realtimeSinceStartup + " " + left + " " + PlayerPrefs.GetString("LastPlayTime") + "\n");
		Assert.InRange(Left() + Time.realtimeSinceStartup, left - 61, left - 59);
		PlayARun();
		Assert.Contains(string.Format("CoolTimeText: {0:00}:{1:00}", AdsTimer.Instance.Minute, AdsTimer.Instance.Second), GameHost.Look());
	}
}
