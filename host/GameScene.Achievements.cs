// The game scene's Achievements part: the HUD achievement button with its badges and the achievement screen (normal and daily tabs, one row per goal).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Builds the achievement HUD button and the achievement screen. Each piece goes into a field
	/// of _ui or of the AchievemantController so those components can show, hide and fill it later;
	/// no goal data is filled in here.
	/// </summary>
	static void BuildAchievements()
	{
		Transform ui = _ui.transform;
		Button open = Add<Button>("AchievementButton", ui);
		open.onClick.AddListener(_ui.OnAchievementOpen);
		// The HUD button gets two hidden badges, one for normal goals and one for daily goals.
		// Each tab below gets its own hidden badge too, so _ui holds four badge objects in all.
		_ui._showNoti = Obj("AchieveBadge", open.transform, false);
		_ui._showNotiDAchive = Obj("DailyAchieveBadge", open.transform, false);

		AchievemantController achieve = Add<AchievemantController>("Achievement", ui, false);
		_ui._achievement = achieve;
		Transform root = achieve.transform;
		achieve._titleText = Add<Text>("Title", root);
		Add<Button>("AchieveClose", root).onClick.AddListener(achieve.OnAchieveClose);

		Button normalTab = Add<Button>("NormalTab", root);
		normalTab.onClick.AddListener(achieve.OnNormalOpen);
		achieve._normalSprite = normalTab.gameObject.AddComponent<Image>();
		achieve._normalText = Add<Text>("Label", normalTab.transform);
		_ui._showNotiOnAchieve = Obj("Badge", normalTab.transform, false);
		Button dailyTab = Add<Button>("DailyTab", root);
		dailyTab.onClick.AddListener(achieve.OnDailyOpen);
		achieve._dailySprite = dailyTab.gameObject.AddComponent<Image>();
		achieve._dailyText = Add<Text>("Label", dailyTab.transform);
		_ui._showNotiOnDAchieve = Obj("Badge", dailyTab.transform, false);

		// claimable rows sit above the goals still in progress
		achieve._normalAchieve = Obj("NormalList", root);
		// The in-progress list gets one more row than the claimable list; both sizes come from
		// E.ACHIEVEMANT._END. The two daily lists below get five rows each.
		achieve._achieveRewardList = AchieveRows(achieve, "AchieveReward", (int)E.ACHIEVEMANT._END, achieve._normalAchieve.transform, true);
		achieve._achieveList = AchieveRows(achieve, "Achieve", (int)E.ACHIEVEMANT._END + 1, achieve._normalAchieve.transform, false);
		// The normal list starts shown and the daily list starts hidden, so the screen shows the
		// normal tab until OnDailyOpen runs.
		achieve._dailyAchieve = Obj("DailyList", root, false);
		achieve._achieveDailyRewardList = AchieveRows(achieve, "DailyReward", 5, achieve._dailyAchieve.transform, true);
		achieve._achieveDailyList = AchieveRows(achieve, "Daily", 5, achieve._dailyAchieve.transform, false);

		// The cooldown panel and the all-done panel both start hidden. Their Text children are
		// stored so the controller can set their strings.
		achieve._dailyAchieveCoolTimeText = Obj("CoolTime", root, false);
		achieve._timeleftText = Add<Text>("TimeLeft", achieve._dailyAchieveCoolTimeText.transform);
		achieve._clearAchieve = Obj("AllDone", root, false);
		achieve._clearText = Add<Text>("AllDoneText", achieve._clearAchieve.transform);
		achieve._tostPopUp = Add<Animator>("Toast", root);
	}

	// the row prefab: name, description, progress, reward, icon; a claimable row has the get button
	static List<AchivemantItemInfo> AchieveRows(AchievemantController controller, string name, int count, Transform parent, bool claimable)
	{
		// Each row comes from Many with active set to false, so all count rows start hidden. Every
		// row is linked back to the controller before its child widgets are added.
		List<AchivemantItemInfo> rows = new List<AchivemantItemInfo>();
		foreach (AchivemantItemInfo row in Many<AchivemantItemInfo>(name, count, parent, false))
		{
			row._controller = controller;
			row._iconSprite = Add<Image>("Icon", row.transform);
			row._nameText = Add<Text>("Name", row.transform);
			row._descText = Add<Text>("Desc", row.transform);
			row._currentProgress = Add<Text>("Progress", row.transform);
			row._rewardObject = Obj("RewardObject", row.transform);
			row._rewardText = Add<Text>("Reward", row._rewardObject.transform);
			// Only claimable rows get the get button and its Image in _achieveRewardLocal. This
			// method leaves both fields unset on in-progress rows.
			if (claimable)
			{
				row._button = Add<Button>("GetButton", row.transform);
				row._button.onClick.AddListener(row.OnGetReward);
				row._achieveRewardLocal = row._button.gameObject.AddComponent<Image>();
			}
			rows.Add(row);
		}
		return rows;
	}
}
