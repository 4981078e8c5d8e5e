// The game scene's Ads part: the ad monster and the cool-time label on the result screen.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void BuildAds()
	{
		Transform screen = _result.transform;
		AdsMonster monster = Add<AdsMonster>("AdsMonster", screen);
		monster._resultManager = _result;

		// Start: the monster comes back when the cool time ends; Bye: it leaves once the reward is paid
		monster._ani = monster.gameObject.AddComponent<Animation>();
		monster._ani.AddClip(Clip("Idle"), "Idle");
		monster._ani.AddClip(Clip("Start", 0f, "eventSetActive", 0.9f, "eventSetOnEnableButton", 1f, "eventSetIdle"), "Start");
		monster._ani.AddClip(Clip("Bye", 0f, "eventSetDisableButton", 0f, "eventPlaySetEyeBye", 0.5f, "eventSetActiveFalse"), "Bye");
		monster._ani2 = Add<Animation>("Eye", monster.transform);
		monster._ani2.AddClip(Clip("Eye_Bye"), "Eye_Bye");
		monster._Eyeparticle = Add<ParticleSystem>("EyeParticle", monster._ani2.transform, false);
		monster._Startparticle = Add<ParticleSystem>("StartParticle", monster.transform, false);

		// the reward bubble is the monster's button; the ad mark on it is the result screen's ads button
		monster._button = Add<Button>("AdsReward", monster.transform, false);
		monster._button.onClick.AddListener(_result.OnShowAds);
		monster._adsReward = monster._button.gameObject;
		monster._adsRewardText = Add<Text>("AdsRewardText", monster._adsReward.transform);
		_result._adsButton = Obj("AdsButton", monster._adsReward.transform);
		_result._adsMonster = monster._ani;
		_result._adsMonsterScript = monster;

		_result._coolTime = Add<AdsCoolTime>("CoolTime", screen, false);
		_result._coolTime._text = Add<Text>("CoolTimeText", _result._coolTime.transform);
	}

	// a clip and its events: time, function name, time, function name, ...
	static AnimationClip Clip(string name, params object[] events)
	{
		AnimationClip clip = new AnimationClip { name = name };
		for (int i = 0; i < events.Length; i += 2)
			clip.AddEvent(new AnimationEvent { time = (float)events[i], functionName = (string)events[i + 1] });
		return clip;
	}
}
