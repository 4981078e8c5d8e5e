// Play tracking: each call is sent as one custom analytics event.
using System.Collections.Generic;
using UnityEngine.Analytics;

public class TrackingManager
{
	/// <summary>
	/// Both enums are sent by name through ToString, so renaming a member such as Buy_weapon
	/// changes the reported string.
	/// </summary>
	public enum GoldUseType
	{
		Skip,
		Upgrade,
		Buy_weapon
	}

	public enum GoldGainType
	{
		Achievement,
		Ingame,
		Ad_double,
		Ad_devil
	}

	/// <summary>
	/// A null dictionary is swapped for an empty one, so events without parameters go out the same
	/// way as the rest. The result of CustomEvent is not checked.
	/// </summary>
	static void Send(string name, Dictionary<string, object> datas = null)
	{
		Analytics.CustomEvent(name, datas == null ? new Dictionary<string, object>() : datas);
	}

	/// <summary>
	/// Only sends a UserLevel event; nothing is stored or set on a user here.
	/// </summary>
	public static void SetUserLevel(int level)
	{
		Send("UserLevel", new Dictionary<string, object> { { "level", level } });
	}

	public static void TrackSkipTrue(int skipCount, int cost)
	{
		Send("SkipTrue", new Dictionary<string, object> { { "skipCount", skipCount }, { "cost", cost } });
	}

	public static void TrackSkipFalse()
	{
		Send("SkipFalse");
	}

	/// <summary>
	/// amount goes out as an int and type as its enum name, so 50 with Upgrade sends amount 50 and
	/// type "Upgrade".
	/// </summary>
	public static void TrackGoldUse(int amount, GoldUseType type)
	{
		Send("GoldUse", new Dictionary<string, object> { { "amount", amount }, { "type", type.ToString() } });
	}

	public static void TrackGoldGain(int amount, GoldGainType type)
	{
		Send("GoldGain", new Dictionary<string, object> { { "amount", amount }, { "type", type.ToString() } });
	}

	public static void TrackTutorialStart()
	{
		Send("TutorialStart");
	}

	public static void TrackTutorialComplete()
	{
		Send("TutorialComplete");
	}

	public static void TrackAdView(int score, bool watched)
	{
		Send("AdView", new Dictionary<string, object> { { "score", score }, { "watched", watched } });
	}

	public static void TrackAchievement(string name)
	{
		Send("Achievement", new Dictionary<string, object> { { "name", name } });
	}

	public static void TrackBuyCostume(string id)
	{
		Send("BuyCostume", new Dictionary<string, object> { { "id", id } });
	}

	public static void TrackBuyWeapon(string id)
	{
		Send("BuyWeapon", new Dictionary<string, object> { { "id", id } });
	}
}
