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

		// the monster's clips (Idle, Start, Bye) play on its own object: their events reach it by `send AdsMonster <event>`
		monster._ani = monster.gameObject.AddComponent<Animation>();
		monster._ani2 = Add<Animation>("Eye", monster.transform);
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
}
