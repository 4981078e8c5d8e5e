// Achievements through the host: progress and tiers, the achievement screen, claiming, daily goals, the HUD badges.
using System;
using System.Collections.Generic;
using System.Linq;
using E;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AchievementTests
{
	/// <summary>
	/// The instance is read on every access rather than kept, so after each GameHost.StartGame the
	/// helpers and assertions see the manager current at that moment.
	/// </summary>
	static AchievemantManager Achieve { get { return AchievemantManager.Instance; } }

	/// <summary>
	/// This works only for an active object that carries a Text component. The tests use it to read
	/// single labels such as the completion banner, the toast and the countdown.
	/// </summary>
	static string TextOf(string path)
	{
		return Engine.FindActive(path).GetComponent<Text>().text;
	}

	// "name progress" of every row the list shows, top to bottom
	static List<string> Rows(string list)
	{
		List<string> rows = new List<string>();
		string name = null;
		// Each Progress text is paired with the last Name text seen before it, so the order of
		// AllActiveTexts decides the pairing. The slashes on both sides match only descendants of
		// the list, such as ".../NormalList/AchieveReward0/Name", and never the list object
		// itself. A Progress found before any Name gives a row that starts with a space, because
		// the null name concatenates as empty.
		foreach (Text text in Engine.AllActiveTexts())
			if (Engine.PathOf(text.gameObject).Contains("/" + list + "/"))
			{
				if (text.gameObject.name == "Name")
					name = text.text;
				else if (text.gameObject.name == "Progress")
					rows.Add(name + " " + text.text);
			}
		return rows;
	}

	static int PopUps()
	{
		// The count is cumulative over the animator's call log, so tests take it before and after
		// an action and compare the two values.
		return Achieve._popUpAnimator.calls.Count(c => c == "SetTrigger PlayPopUp");
	}

	// the game's own call for a goal's kind: ad views and super counters count only toward daily goals
	static void Count(AchievemantData goal)
	{
		// For example, a drawn ADVIEW goal with _succesCount 3 becomes CheckDailyAchieve(ADVIEW,
		// 3), so one call brings the goal exactly to its target.
		if (goal._achievetype == ACHIEVEMANT.ADVIEW || goal._achievetype == ACHIEVEMANT.SUPERGUARD)
			Achieve.CheckDailyAchieve(goal._achievetype, goal._succesCount);
		else
			Achieve.CheckArchievemant(goal._achievetype, goal._succesCount);
	}

	[Fact]
	public void EveryKindOfProgressReachesItsTierShowsThePopupAndOpensTheNextTierAcrossARestart()
	{
		GameHost.StartGame();
		ACHIEVEMANT[] kinds = { ACHIEVEMANT.PLAYCOUNT, ACHIEVEMANT.KILLCOUNTTOTAL, ACHIEVEMANT.GOLDEARN, ACHIEVEMANT.UPGRADECOUNT,
			ACHIEVEMANT.GUNUNLOCK, ACHIEVEMANT.SKILLSHOT, ACHIEVEMANT.JUSTGUARD };
		foreach (ACHIEVEMANT kind in kinds)
		{
			// This is the open tier for the kind, indexed by the enum's integer value. It is read
			// before any progress is added, so the loop checks the first tier of each kind.
			AchievemantData tier = Achieve._clear[(int)kind];
			int popups = PopUps();
			// This adds one point short of the target, so the goal must stay unfinished until the
			// single point added next. For example, a target of 10 gets 9, then 1.
			Achieve.CheckArchievemant(kind, tier._succesCount - 1);
			Assert.False(DataManager.Instance.GetAchieveSuccess(tier._index));
			Achieve.CheckArchievemant(kind, 1);
			Assert.True(DataManager.Instance.GetAchieveSuccess(tier._index));
			Assert.True(PopUps() > popups);
		}
		// JUSTGUARD is the last kind completed in the loop, so the banner still shows its name.
		Assert.Equal("Achievement done!", TextOf("CompleteText"));
		Assert.Equal("Guard master", TextOf("CompleteName"));

		// The restart reuses the same save folder. The expected results are as follows: all seven
		// completions persist, the kill progress stays at 10 (9 + 1), the play, kill and gold
		// kinds move on to their next tier names, and SKILLSHOT has no further tier, so its slot
		// is null.
		GameHost.StartGame(GameHost.SaveDir);
		Assert.Equal(7, Achieve._achieveClear.Count);
		Assert.Equal(10, Achieve._value[(int)ACHIEVEMANT.KILLCOUNTTOTAL]);
		Assert.Equal("TEXT_ACHIEVE7_NAME", Achieve._clear[(int)ACHIEVEMANT.PLAYCOUNT]._name);
		Assert.Equal("TEXT_ACHIEVE8_NAME", Achieve._clear[(int)ACHIEVEMANT.KILLCOUNTTOTAL]._name);
		Assert.Equal("TEXT_ACHIEVE11_NAME", Achieve._clear[(int)ACHIEVEMANT.GOLDEARN]._name);
		Assert.Null(Achieve._clear[(int)ACHIEVEMANT.SKILLSHOT]);
	}

	[Fact]
	public void TheScreenListsClaimableGoalsFirstThenTheNextTiersWithProgressAndSwitchesTabs()
	{
		// a new player's first run ends with no kill; the game counts it
		GameHost.Land(0, 0);
		// The losing run counts one play with no kill, which gives "First fight 1 / 1" and
		// "Regular 1 / 5".
		GameHost.LoseARun();
		// The 10 kills finish Hunter, and the same progress shows on the next kill tier as "Slayer
		// 10 / 100".
		Achieve.CheckArchievemant(ACHIEVEMANT.KILLCOUNTTOTAL, 10);
		Achieve.CheckArchievemant(ACHIEVEMANT.SKILLSHOT, 2);
		GameHost.Run("click AchievementButton", "wait 1");

		// the last boss is not beaten: its goal waits at the end of the list and no toast told of it
		Assert.Equal(-1, PlayerPrefs.GetInt("LastBoss", -1));	// no key saved
		Assert.NotEqual("Demon slayer", TextOf("CompleteName"));
		// The expected order puts claimable goals first, then the open tiers with their progress.
		// The unbeaten last boss comes at the end.
		Assert.Equal(new[] { "First fight 1 / 1", "Hunter 10 / 10", "Regular 1 / 5", "Slayer 10 / 100", "Gold digger 0 / 100",
			"First upgrade 0 / 1", "New weapon 0 / 1", "Skill shooter 2 / 5", "Guard master 0 / 5", "Demon slayer 0 / 1" }, Rows("NormalList"));
		Assert.Equal("ACHIEVEMENTS", TextOf("Achievement/Title"));
		// Only the daily tab has a countdown, so the normal tab shows none.
		Assert.Null(Engine.FindActive("TimeLeft"));

		GameHost.Run("click DailyTab", "wait 1");
		Assert.Empty(Rows("NormalList"));
		Assert.Equal(5, Rows("DailyList").Count);
		// The goals were drawn moments ago, so the countdown still shows 23 hours.
		Assert.StartsWith("New goals in 23h ", TextOf("TimeLeft"));

		GameHost.Run("click NormalTab", "click AchieveClose");
		Assert.Null(Engine.FindActive("Achievement"));
	}

	[Fact]
	public void ClaimingPaysGoldOnceMarksItClaimedAndReportsItToThePlatform()
	{
		GameHost.StartGame();
		Achieve.CheckArchievemant(ACHIEVEMANT.PLAYCOUNT, 1);
		Achieve.CheckArchievemant(ACHIEVEMANT.KILLCOUNTTOTAL, 10);
		// AchieveReward0 is always the top row. The first click claims "First fight" for 50 gold.
		GameHost.Run("click AchievementButton", "wait 1", "click AchieveReward0/GetButton");
		Assert.Equal(50, DataManager.Instance._coin);
		Assert.Equal("You got 50 gold!", TextOf("ToastText"));

		// The first of these two clicks claims "Hunter" for another 50 gold, which makes 100. The
		// second lands on the row now on top, "Regular 1 / 5", which is not claimable and pays
		// nothing.
		GameHost.Run("click AchieveReward0/GetButton", "click AchieveReward0/GetButton");
		Assert.Equal(100, DataManager.Instance._coin);
		Assert.True(DataManager.Instance.GetRewardState(0));
		Assert.True(DataManager.Instance.GetRewardState(1));
		// data index 0 is platform achievement 0; index 1 has none
		Assert.Contains("[GooglePlayManager] achievement achievement_0 unlocked", GameHost.Output);
		// The trailing space keeps this check from matching longer names such as achievement_13.
		Assert.DoesNotContain("achievement_1 ", GameHost.Output);
		Assert.Equal(new[] { "Regular 1 / 5", "Slayer 10 / 100" }, Rows("NormalList").Take(2));

		// the second weapon's goal, data index 13, is platform achievement 3
		Achieve.CheckArchievemant(ACHIEVEMANT.GUNUNLOCK, 1);
		// The first unlock completes the first weapon goal and the second completes the second
		// weapon goal. Both are then claimable together.
		Achieve.CheckArchievemant(ACHIEVEMANT.GUNUNLOCK, 1);
		GameHost.Run("click AchieveClose", "click AchievementButton", "wait 1", "click AchieveReward0/GetButton", "click AchieveReward0/GetButton");
		// The two claims together raise the gold from 100 to 300.
		Assert.Equal(300, DataManager.Instance._coin);
		Assert.True(DataManager.Instance.GetRewardState(13));
		Assert.Contains("[GooglePlayManager] achievement achievement_3 unlocked", GameHost.Output);

		GameHost.StartGame(GameHost.SaveDir);
		GameHost.Run("click AchievementButton", "wait 1");
		Assert.Equal(300, DataManager.Instance._coin);
		// After the restart nothing is claimable, so no reward row with a button is shown.
		Assert.Null(Engine.FindActive("AchieveReward0"));
	}

	[Fact]
	public void DailyGoalsCountPayTheirCoinOnceShowAllDoneAndAreDrawnAgainWhenTheDayIsOver()
	{
		GameHost.StartGame();
		// The list is copied so that later draws cannot change the goals this test compares
		// against.
		List<AchievemantData> drawn = Achieve._dailyAchieve.ToList();
		Assert.Equal(5, drawn.Distinct().Count());
		foreach (AchievemantData goal in drawn)
			Count(goal);
		GameHost.Run("click AchievementButton", "click DailyTab", "wait 1.5");
		// 1.5 seconds after the draw, the countdown reads 23h 59m.
		Assert.Equal("New goals in 23h 59m", TextOf("TimeLeft"));
		// Each row shows its name localized for en_US and its target count on both sides of the
		// slash.
		Assert.Equal(drawn.Select(g => LocalTextData.GetLocalText(g._name, "en_US") + " " + g._succesCount + " / " + g._succesCount), Rows("DailyList"));

		for (int i = 0; i < 5; i++)
			GameHost.Run("click DailyReward" + i + "/GetButton");
		// Each of the five rewards is paid into _aCoin exactly once.
		Assert.Equal(drawn.Sum(g => g._reward), DataManager.Instance._aCoin);
		Assert.Equal("All daily goals are done.", TextOf("AllDoneText"));
		// more progress the same day neither reopens nor repays a claimed goal
		foreach (AchievemantData goal in drawn)
			Count(goal);
		GameHost.Run("click DailyTab");
		Assert.Empty(Rows("DailyList"));
		// The sum is unchanged, which confirms that the second round of progress paid nothing.
		Assert.Equal(drawn.Sum(g => g._reward), DataManager.Instance._aCoin);

		// a restart the same day keeps the day's goals
		GameHost.StartGame(GameHost.SaveDir);
		// The goals are compared by _index because the restart loads new AchievemantData objects.
		Assert.Equal(drawn.Select(g => g._index), Achieve._dailyAchieve.Select(g => g._index));
		GameHost.Run("click AchievementButton", "click DailyTab");
		Assert.NotNull(Engine.FindActive("AllDone"));

		// the player comes back a day after the goals were drawn
		GameHost.Run("pause");
		// The stored draw time is set to one day and one minute ago while the game is paused, so
		// the resume finds the day over and draws the goals again.
		PlayerPrefs.SetString("DailyAchieve", DateTime.Now.AddDays(-1).AddMinutes(-1).ToString());
		GameHost.Run("resume", "wait 1.5");
		Assert.Null(Engine.FindActive("AllDone"));
		Assert.Equal(5, Rows("DailyList").Count);
		// The last word of a row is its target, so a row such as "X 0 / 30" must end with " 0 /
		// 30". In other words, every new goal starts at zero.
		Assert.All(Rows("DailyList"), row => Assert.EndsWith(" 0 / " + row.Split(' ').Last(), row));
		for (int i = 0; i < 5; i++)
			Assert.Equal(0, PlayerPrefs.GetInt("Daily" + i + "Reward"));
	}

	[Fact]
	public void TheHudBadgesFollowClaimableNormalAndDailyGoals()
	{
		GameHost.StartGame();
		Assert.Null(Engine.FindActive("AchievementButton/AchieveBadge"));
		Assert.Null(Engine.FindActive("AchievementButton/DailyAchieveBadge"));

		// a run ends with a new upgrade goal and a daily goal done; the game then checks the badges
		Achieve.CheckArchievemant(ACHIEVEMANT.UPGRADECOUNT, 1);
		AchievemantData daily = Achieve._dailyAchieve[0];
		Achieve.CheckDailyAchieve(daily._achievetype, daily._succesCount);
		// The test calls the badge check itself, as the game does when a run ends. The HUD badges
		// are read only after this call.
		GameObject.Find("UIManager").GetComponent<UIManager>()._achievement.CheckAchievement();
		Assert.NotNull(Engine.FindActive("AchievementButton/AchieveBadge"));
		Assert.NotNull(Engine.FindActive("AchievementButton/DailyAchieveBadge"));

		GameHost.Run("click AchievementButton", "wait 1");
		Assert.NotNull(Engine.FindActive("NormalTab/Badge"));
		Assert.NotNull(Engine.FindActive("DailyTab/Badge"));
		// The first click claims the upgrade goal. The second hits the next top row, which is not
		// claimable, so the normal badge clears while the daily badge stays.
		GameHost.Run("click AchieveReward0/GetButton", "click AchieveReward0/GetButton");
		Assert.Null(Engine.FindActive("AchievementButton/AchieveBadge"));
		Assert.NotNull(Engine.FindActive("AchievementButton/DailyAchieveBadge"));

		GameHost.Run("click DailyTab", "click DailyReward0/GetButton");
		Assert.Null(Engine.FindActive("AchievementButton/DailyAchieveBadge"));
		Assert.Null(Engine.FindActive("DailyTab/Badge"));
	}
}
